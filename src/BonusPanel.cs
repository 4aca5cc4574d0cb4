/*
 * Declares an empty panel component with no behavior of its own.
 */
using UnityEngine;

class BonusPanel : ExtMonoBeh
{
   
}
