/*
 * Floating text that shows a symbol image, a styled text, or both, centred on its own origin and
 * turned every frame to face the main camera. The constructor builds one auto-sized image loader
 * and one auto-sized text field as children. Each Handle method fills what it needs, clears the
 * unused part where only one is shown, positions the parts and resets alpha to fully opaque. The
 * two private lookups map symbol and font enum values to resource addresses.
 */
using UnityEngine;

using CALMENO;
using FairyGUI;

/// <summary>
/// 飘字组件。
/// </summary>
public class EmitComponent : GComponent 
{
	GLoader symbolLoader;
	GTextField contentText;

	/// <summary>
	/// 默认字体
	/// </summary>
	const string def = "DFPHaiBaoW12-GB";

	/// <summary>
	/// 橙色字体
	/// </summary>
	const string orangeFontURL = "ui://rej809y3nec2r";

	/// <summary>
	/// 白色字体
	/// </summary>
	const string whiteFontURL = "ui://rej809y3p1r9m";

	/// <summary>
	/// 绿色字体
	/// </summary>
	const string greenFontURL = "ui://rej809y3i4tu12";

	/// <summary>
	/// 红色字体
	/// </summary>
	const string redFontURL = "ui://rej809y3iba11g";

	/// <summary>
	/// 暴击图标
	/// </summary>
	const string criticalSymbolURL = "ui://rej809y3p1r9l";

	/// <summary>
	/// 闪避图标
	/// </summary>
	const string missSymbolURL = "ui://rej809y3ka2n13";

	public EmitComponent()
	{
		// Not touchable, so the floating text never receives touch or click events.
		touchable = false;

		symbolLoader = new GLoader ();
		symbolLoader.autoSize = true;
		AddChild (symbolLoader);

		contentText = new GTextField ();
		contentText.autoSize = AutoSizeType.Both;
		AddChild (contentText);
	}

	/// <summary>
	/// 只显示图片
	/// </summary>
	/// <param name="symbol">符号枚举</param>
	public void HandleSymbol(Symbol symbol)
	{
		symbolLoader.url = getSymbolURL (symbol);

		// Clearing the text means only the image shows when the component is reused after a text
		// call.
		contentText.text = null;

		// Shifting by half the size centres the image on the origin; a 40x30 image sits at
		// (-20,-15).
		symbolLoader.xy = -symbolLoader.size / 2f;
		alpha = 1.0f;
	}

	/// <summary>
	/// 只显示文字
	/// </summary>
	/// <param name="content"></param>
	/// <param name="font"></param>
	/// <param name="fontSize"></param>
	public void HandleText(string content,FloatFont font,int fontSize)
	{
		TextFormat format = contentText.textFormat;
		format.font = getFontURL (font);
		format.size = fontSize;
		contentText.textFormat = format;
		contentText.text = content;

		symbolLoader.url = null;

		contentText.xy = -contentText.size / 2f;
		alpha = 1.0f;
	}

	/// <summary>
	/// 既显示图片又显示文字
	/// </summary>
	/// <param name="symbol">符号枚举</param>
	/// <param name="content">内容</param>
	/// <param name="font">字体颜色</param>
	/// <param name="fontSize">字号</param>
	public void HandleSymbolAndText(Symbol symbol,string content,FloatFont font,int fontSize)
	{
		symbolLoader.url = getSymbolURL (symbol);

		TextFormat format = contentText.textFormat;
		format.font = getFontURL (font);
		format.size = fontSize;
		contentText.textFormat = format;
		contentText.text = content;

		// Centres the symbol-plus-text row horizontally: a symbol width of 40 and a text width of
		// 60 give symbol x -50 and text x -10, so the row spans -50 to 50.
		symbolLoader.x = -(symbolLoader.width + contentText.width) / 2;
		contentText.x = symbolLoader.x + symbolLoader.width;

		symbolLoader.y = -symbolLoader.height / 2;
		contentText.y = -contentText.height / 2;

		alpha = 1.0f;

		contentText.scale = Vector2.one;
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate ();
		// LookAt points the forward axis at the camera, and the extra half turn about the vertical
		// axis flips it so the front faces the camera.
		displayObject.gameObject.transform.LookAt (Camera.main.transform);
		displayObject.gameObject.transform.Rotate (Vector3.up * 180f);
	}

	string getSymbolURL(Symbol symbol)
	{
		switch (symbol) {
		case Symbol.critical:
			return criticalSymbolURL;
		case Symbol.miss:
			return missSymbolURL;
		// Any other symbol yields a null address, which leaves the loader empty.
		default:
			return null;
		}
	}

	string getFontURL(FloatFont font)
	{
		switch (font) {
		case FloatFont.def:
			return def;
		case FloatFont.green:
			return greenFontURL;
		case FloatFont.orange:
			return orangeFontURL;
		case FloatFont.red:
			return redFontURL;
		case FloatFont.white:
			return whiteFontURL;
		default:
			return null;
		}
	}
}
