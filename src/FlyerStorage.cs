/*
 * Serializable data for a flyer and its upgrade entries. String-keyed get and set give access to
 * eleven of its float stats by name, the form that UpFlyerParam.param holds. zero_score_speed, the
 * price fields and name cannot be reached by name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class UpFlyerParam
{
    public string param;
    public int count;
    public float step;
}

[System.Serializable]
class FlyerModel
{
    public string id;
    public string prefab;
        
    public float start_speed;
    public float max_speed;
    public float zero_score_speed;
    public float min_speed;
    public float acc;
    public float acc_break;
    public float nitro;
    public float dodge_score;
        
    public float rain_handling;
    public float umbrella_handling;
    public float handling;
    public float turbulent;
    public int price_type;
    public int price;
        
    public string name;

    public List<UpFlyerParam> ups;

    /// <summary>
    /// Any name not listed returns 0, which cannot be told apart from a stat whose value is 0.
    /// </summary>
    public float GetParamVal(string prm)
    {
        if (prm == "start_speed"){ return start_speed;}
        if (prm == "max_speed"){ return max_speed;}
        if (prm == "min_speed"){ return min_speed;}
        if (prm == "acc"){ return acc;}
        if (prm == "acc_break"){ return acc_break;}
        if (prm == "nitro"){ return nitro;}
        if (prm == "dodge_score"){ return dodge_score;}
            
        if (prm == "rain_handling"){ return rain_handling;}
        if (prm == "umbrella_handling"){ return umbrella_handling;}
        if (prm == "handling"){ return handling;}
        if (prm == "turbulent") { return turbulent;}
        return 0;
    }

    /// <summary>
    /// An unknown name is ignored and nothing changes. The accepted names match GetParamVal
    /// exactly, so a value set here reads back unchanged.
    /// </summary>
    public void SetParamVal(string prm, float val)
    {
        if (prm == "start_speed"){ start_speed = val;return;}
        if (prm == "max_speed"){ max_speed = val;return;}
        if (prm == "min_speed"){ min_speed = val;return;}
        if (prm == "acc"){ acc = val;return;}
        if (prm == "acc_break"){ acc_break = val;return;}
        if (prm == "nitro"){ nitro = val;return;}
        if (prm == "dodge_score"){ dodge_score = val;return;}

        if (prm == "rain_handling") { rain_handling = val; return; }
        if (prm == "umbrella_handling") { umbrella_handling = val; return; }
        if (prm == "handling") { handling = val; return; }
        if (prm == "turbulent") { turbulent = val; }
    }
}
