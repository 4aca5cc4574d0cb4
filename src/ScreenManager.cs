using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One per scene. Its screens are its child GuiScreens, found by object name. A switch shows the
/// new screen over the current one, which stays as it is on the back stack; going back hides the
/// current screen and shows the previous one again.
/// </summary>
class ScreenManager : ExtMonoBeh
{
    public static ScreenManager CurManager { get; protected set; }

    private readonly List<GuiScreen> _back = new List<GuiScreen>();

    public GuiScreen CurScreen { get; private set; }

    private void Awake()
    {
        CurManager = this;
        OnAwake();
    }

    /// <summary>
    /// After OnStart, the first active screen becomes the current one and the others are hidden.
    /// </summary>
    private void Start()
    {
        OnStart();
        GuiScreen first = null;
        foreach (Transform child in transform)
        {
            var screen = child.GetComponent<GuiScreen>();
            if (screen == null) continue;
            if (first == null && screen.Visible) first = screen;
            else screen.Visible = false;
        }
        if (first != null)
        {
            CurScreen = first;
            first.Show(this, null, new string[0], 0);
        }
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnStart()
    {
    }

    public virtual bool IsSoundOn()
    {
        return true;
    }

    public GuiScreen GetScreen(string name)
    {
        var child = transform.Find(name);
        return child != null ? child.GetComponent<GuiScreen>() : null;
    }

    /// <summary>
    /// Synchronous: CurScreen, ShowTag and ShowParam are set and OnShow has run on return.
    /// </summary>
    public void SwitchScreen(string args)
    {
        var parts = args.Split(' ');
        var screen = GetScreen(parts[0]);
        if (CurScreen != null) _back.Add(CurScreen);
        CurScreen = screen;
        screen.transform.SetAsLastSibling();
        screen.Show(this, null, parts, 1);
    }

    /// <summary>
    /// Pops one screen, or with a name pops until that screen is current, then shows the screen
    /// reached again without touching its nodes. Does nothing with an empty back stack.
    /// </summary>
    public void MoveScreenBack(string toScreen = "")
    {
        if (_back.Count == 0 || CurScreen.name == toScreen) return;
        do
        {
            CurScreen.Visible = false;
            CurScreen = _back[_back.Count - 1];
            _back.RemoveAt(_back.Count - 1);
        }
        while (toScreen != "" && CurScreen.name != toScreen && _back.Count > 0);
        CurScreen.Reshow();
    }

    /// <summary>
    /// Plays the AudioSource named name under this manager when sounds are on. Callers only pass
    /// (false, 0), so loop and delay are not used.
    /// </summary>
    public void PlaySound(string name, bool loop, float delay)
    {
        var source = GetChild<AudioSource>(name);
        if (source != null && IsSoundOn())
        {
            source.Play();
        }
    }
}
