/*
 * Declares an empty screen type; all behaviour comes from GuiScreen.
 */
using UnityEngine;
using UnityEngine.UI;

class ArcadeTasksWnd : GuiScreen
{
    
}
