using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen of a ScreenManager, or a node (popup) inside a screen. Screen and node strings are
/// "name tag param" split on single spaces: a missing tag is "", a missing param 0.
/// </summary>
class GuiScreen : ExtMonoBeh
{
    private const float HideDelay = 0.2f;

    /// <summary>
    /// This screen's nodes, plain objects or GuiScreens, set in the scene. Names alone do not tell
    /// nodes from other children.
    /// </summary>
    public GameObject[] Nodes = new GameObject[0];

    private bool _started;

    public ScreenManager Manager { get; private set; }

    /// <summary>
    /// The screen that showed this node; null for a screen.
    /// </summary>
    public GuiScreen Parent { get; private set; }

    public string ShowTag { get; private set; } = "";

    public int ShowParam { get; private set; }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnShow()
    {
    }

    /// <summary>
    /// The default for buttons a screen does not handle: acts on the button's ClickAction, if any.
    /// Action "_back_" hides a node or moves a screen back.
    /// </summary>
    protected virtual void OnBtnClick(string btn, ClickAction action)
    {
        if (action == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(action.Sound))
        {
            Manager.PlaySound(action.Sound, false, 0f);
        }
        if (action.Action == "_back_")
        {
            if (Parent != null)
            {
                Visible = false;
            }
            else
            {
                Manager.MoveScreenBack();
            }
        }
        else if (!string.IsNullOrEmpty(action.Action))
        {
            Manager.SwitchScreen(action.Action);
        }
        if (!string.IsNullOrEmpty(action.Node))
        {
            ShowNode(action.Node);
        }
    }

    /// <summary>
    /// Shows this screen with args[first] as tag and args[first + 1] as param.
    /// </summary>
    internal void Show(ScreenManager manager, GuiScreen parent, string[] args, int first)
    {
        Manager = manager;
        Parent = parent;
        ShowTag = args.Length > first ? args[first] : "";
        ShowParam = args.Length > first + 1 ? Helper.Parse(args[first + 1]) : 0;
        Reshow();
    }

    /// <summary>
    /// Activates the screen, runs OnStart once (wiring its buttons first), then OnShow.
    /// </summary>
    internal void Reshow()
    {
        Visible = true;
        if (!_started)
        {
            _started = true;
            WireButtons();
            OnStart();
        }
        OnShow();
    }

    /// <summary>
    /// Only buttons whose nearest GuiScreen is this one report here; hold buttons are left out.
    /// </summary>
    private void WireButtons()
    {
        foreach (var btn in GetComponentsInChildren<Button>(true))
        {
            if (btn.GetComponent<TouchCatcher>() == null && OwnerOf(btn.transform) == this)
            {
                btn.SetOnClick(go => OnBtnClick(go.name, go.GetComponent<ClickAction>()));
            }
        }
    }

    private static GuiScreen OwnerOf(Transform t)
    {
        GuiScreen owner = null;
        for (; owner == null; t = t.parent)
        {
            owner = t.GetComponent<GuiScreen>();
        }
        return owner;
    }

    public void ShowNode(string args)
    {
        var parts = args.Split(' ');
        var node = GetNode(parts[0]);
        var screen = node.GetComponent<GuiScreen>();
        if (screen != null)
        {
            screen.Show(Manager, this, parts, 1);
        }
        else
        {
            node.SetActive(true);
        }
    }

    /// <summary>
    /// args is "tag param".
    /// </summary>
    public void ShowNode(GuiScreen node, string args = "")
    {
        node.Show(Manager, this, args.Split(' '), 0);
    }

    public void HideNodes()
    {
        foreach (var node in Nodes)
        {
            node.SetActive(false);
        }
    }

    /// <summary>
    /// Activates the plain nodes; GuiScreen nodes are left as they are.
    /// </summary>
    public void ShowNodes()
    {
        foreach (var node in Nodes)
        {
            if (node.GetComponent<GuiScreen>() == null)
            {
                node.SetActive(true);
            }
        }
    }

    public GameObject GetNode(string name)
    {
        foreach (var node in Nodes)
        {
            if (node.name == name)
            {
                return node;
            }
        }
        return null;
    }

    public T GetNode<T>() where T : GuiScreen
    {
        foreach (var node in Nodes)
        {
            var screen = node.GetComponent<T>();
            if (screen != null)
            {
                return screen;
            }
        }
        return null;
    }

    public void DelayedHideNode()
    {
        new TweenWait(HideDelay, x => Visible = false);
    }

    public void DelayedMoveBack()
    {
        new TweenWait(HideDelay, x => Manager.MoveScreenBack());
    }

    public void SwitchScreen(string args)
    {
        Manager.SwitchScreen(args);
    }
}
