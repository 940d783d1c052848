using UnityEngine;

/// <summary>
/// Add this script to any Unity UnityEngineUIText (or subclass) in order to indicate that ES2 should save/load it.
/// </summary>
public class ES2UserType_UnityEngineUIText : ES2Type
{
	public ES2UserType_UnityEngineUIText() : base(typeof(UnityEngine.UI.Text)){}

	/// <summary>
	/// Stores alignment, overflow modes, font style and hideFlags only; the text string, font and
	/// colour are not saved.
	/// </summary>
	public override void Write(object obj, ES2Writer writer)
	{
		UnityEngine.UI.Text data = (UnityEngine.UI.Text)obj;
		writer.Write(data.alignment);
		writer.Write(data.horizontalOverflow);
		writer.Write(data.verticalOverflow);
		writer.Write(data.fontStyle);
		writer.Write(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		UnityEngine.UI.Text data = GetOrCreate<UnityEngine.UI.Text>();
		Read(reader, data);
		return data;
	}

	/// <summary>
	/// Field order must mirror Write exactly; adding a field means adding it at the same position
	/// in both methods.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		UnityEngine.UI.Text data = (UnityEngine.UI.Text)c;
		data.alignment = reader.Read<UnityEngine.TextAnchor>(); //Text.alignment
		data.horizontalOverflow = reader.Read<UnityEngine.HorizontalWrapMode>(); //Text.horizontalOverflow
		data.verticalOverflow = reader.Read<UnityEngine.VerticalWrapMode>(); //Text.verticalOverflow
		data.fontStyle = reader.Read<UnityEngine.FontStyle>(); //Text.fontStyle
		data.hideFlags = reader.Read<UnityEngine.HideFlags>(); //Text.hideFlags
	}
}
