/*
 * A UIButton that also holds references to its icon sprite and label.
 */
using UnityEngine;

public class UILableButton : UIButton
{
	public UISprite icon;
	public UILabel label;
}
