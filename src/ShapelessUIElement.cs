/*
 * An abstract UIComponent subclass that declares no members of its own.
 */
using UnityEngine;

public abstract class ShapelessUIElement : UIComponent {


}
