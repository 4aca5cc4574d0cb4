/*
 * Keeps a fixed set of player effect objects and shows or hides them only by activating and
 * deactivating them. HideAll resets every one of them at once. Play handles only the four pick-up
 * names, coin, helmet, umbrella and honey, and ignores any other name. The dodge objects and Iddqd
 * have no method of their own here; other code switches them through the getters.
 */
using UnityEngine;

class PlayerFxes : ExtMonoBeh
{
    [SerializeField]
    private GameObject _pickHoney;


    [SerializeField]
    private GameObject _pickHelmet;

    [SerializeField]
    private GameObject _pickUmbrella;

    [SerializeField]
    private GameObject _pickCoin;


    [SerializeField]
    private GameObject _dodgeEasy;

    [SerializeField]
    private GameObject _dodgeNormal;

    [SerializeField]
    private GameObject _dodgeHard;

    [SerializeField]
    private GameObject _lostHoney;

    [SerializeField]
    private GameObject _iddqd;

    /// <summary>
    /// Switches off all nine effect objects, so a new run starts with none of them showing.
    /// </summary>
    public void HideAll()
    {
        _pickCoin.SetActive(false);
        _pickHoney.SetActive(false);
        _pickUmbrella.SetActive(false);

        _dodgeEasy.SetActive(false);
        _dodgeNormal.SetActive(false);
        _dodgeHard.SetActive(false);

        _pickHelmet.SetActive(false);
        _lostHoney.SetActive(false);
        _iddqd.SetActive(false);
    }

    public void Play(string what)
    {
        if (what == "coin")
        {
            // Deactivating first makes the object go through a fresh activation even if it is
            // still active from the last pick-up.
            _pickCoin.SetActive(false);
            _pickCoin.SetActive(true);
        }
        else if (what == "helmet")
        {
            _pickHelmet.SetActive(false);
            _pickHelmet.SetActive(true);
        }
        else if (what == "umbrella")
        {
            _pickUmbrella.SetActive(false);
            _pickUmbrella.SetActive(true);
        }
        else if (what == "honey")
        {
            _pickHoney.SetActive(false);
            _pickHoney.SetActive(true);
        }
    }

    /// <summary>
    /// The caller activates and deactivates these objects itself.
    /// </summary>
    public GameObject DodgeHard
    {
        get { return _dodgeHard; }
    }

    public GameObject DodgeNormal
    {
        get { return _dodgeNormal; }
    }

    public GameObject DodgeEasy
    {
        get { return _dodgeEasy; }
    }

    public GameObject Iddqd
    {
        get { return _iddqd; }
    }
}
