using UnityEngine;

/// <summary>
/// Add this script to any Unity UnityEngineRectTransform (or subclass) in order to indicate that ES2 should save/load it.
/// </summary>
public class ES2UserType_UnityEngineRectTransform : ES2Type
{
	/// <summary>
	/// Only hideFlags is stored for a RectTransform, so position, size and anchors are never saved
	/// or restored by this type.
	/// </summary>
	public ES2UserType_UnityEngineRectTransform() : base(typeof(UnityEngine.RectTransform)){}

	public override void Write(object obj, ES2Writer writer)
	{
		UnityEngine.RectTransform data = (UnityEngine.RectTransform)obj;
		writer.Write(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		UnityEngine.RectTransform data = GetOrCreate<UnityEngine.RectTransform>();
		Read(reader, data);
		return data;
	}

	/// <summary>
	/// Reads must stay in the same order as the writes in Write, or the values land in the wrong
	/// fields.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		UnityEngine.RectTransform data = (UnityEngine.RectTransform)c;
		data.hideFlags = reader.Read<UnityEngine.HideFlags>(); //RectTransform.hideFlags
	}
}
