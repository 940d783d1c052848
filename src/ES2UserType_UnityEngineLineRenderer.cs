using UnityEngine;

/// <summary>
/// Add this script to any Unity UnityEngineLineRenderer (or subclass) in order to indicate that ES2 should save/load it.
/// </summary>
public class ES2UserType_UnityEngineLineRenderer : ES2Type
{
	public ES2UserType_UnityEngineLineRenderer() : base(typeof(UnityEngine.LineRenderer)){}

	public override void Write(object obj, ES2Writer writer)
	{
		UnityEngine.LineRenderer data = (UnityEngine.LineRenderer)obj;
		writer.Write(data.startWidth);
		writer.Write(data.endWidth);
		writer.Write(data.widthMultiplier);
		writer.Write(data.startColor);
		writer.Write(data.endColor);
		writer.Write(data.colorGradient);
		writer.Write(data.positionCount);
		writer.Write(data.useWorldSpace);
		writer.Write(data.loop);
		writer.Write(data.numCornerVertices);
		writer.Write(data.numCapVertices);
		writer.Write(data.textureMode);
		writer.Write(data.alignment);
		writer.Write(data.enabled);
		writer.Write(data.shadowCastingMode);
		writer.Write(data.receiveShadows);
		writer.Write(data.material);
		writer.Write(data.sharedMaterial);
		writer.Write(data.materials);
		writer.Write(data.sharedMaterials);
		writer.Write(data.lightmapIndex);
		writer.Write(data.realtimeLightmapIndex);
		writer.Write(data.lightmapScaleOffset);
		writer.Write(data.motionVectorGenerationMode);
		writer.Write(data.realtimeLightmapScaleOffset);
		writer.Write(data.lightProbeUsage);
		writer.Write(data.lightProbeProxyVolumeOverride);
		writer.Write(data.probeAnchor);
		#if UNITY_2018_1_OR_NEWER
		writer.Write(data.reflectionProbeUsage);
		#endif
		writer.Write(data.sortingLayerName);
		writer.Write(data.sortingLayerID);
		writer.Write(data.sortingOrder);
		writer.Write(data.lightmapScaleOffset);
		writer.Write(data.probeAnchor);
		writer.Write(data.shadowCastingMode);
		#if UNITY_2018_1_OR_NEWER
		writer.Write(data.lightProbeUsage);
		#endif
		UnityEngine.Vector3[] cache_positions = new UnityEngine.Vector3[data.positionCount];
		data.GetPositions(cache_positions);
		writer.Write(cache_positions);
	}

	public override object Read(ES2Reader reader)
	{
		UnityEngine.LineRenderer data = GetOrCreate<UnityEngine.LineRenderer>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		UnityEngine.LineRenderer data = (UnityEngine.LineRenderer)c;
		data.startWidth = reader.Read<System.Single>(); //LineRenderer.startWidth
		data.endWidth = reader.Read<System.Single>(); //LineRenderer.endWidth
		data.widthMultiplier = reader.Read<System.Single>(); //LineRenderer.widthMultiplier
		data.startColor = reader.Read<UnityEngine.Color>(); //LineRenderer.startColor
		data.endColor = reader.Read<UnityEngine.Color>(); //LineRenderer.endColor
		data.colorGradient = reader.Read<UnityEngine.Gradient>(); //LineRenderer.colorGradient
		data.positionCount = reader.Read<System.Int32>(); //LineRenderer.positionCount
		data.useWorldSpace = reader.Read<System.Boolean>(); //LineRenderer.useWorldSpace
		data.loop = reader.Read<System.Boolean>(); //LineRenderer.loop
		data.numCornerVertices = reader.Read<System.Int32>(); //LineRenderer.numCornerVertices
		data.numCapVertices = reader.Read<System.Int32>(); //LineRenderer.numCapVertices
		data.textureMode = reader.Read<UnityEngine.LineTextureMode>(); //LineRenderer.textureMode
		data.alignment = reader.Read<UnityEngine.LineAlignment>(); //LineRenderer.alignment
		data.enabled = reader.Read<System.Boolean>(); //LineRenderer.enabled
		data.shadowCastingMode = reader.Read<UnityEngine.Rendering.ShadowCastingMode>(); //LineRenderer.shadowCastingMode
		data.receiveShadows = reader.Read<System.Boolean>(); //LineRenderer.receiveShadows
		data.material = reader.Read<UnityEngine.Material>(); //LineRenderer.material
		data.sharedMaterial = reader.Read<UnityEngine.Material>(); //LineRenderer.sharedMaterial
		data.materials = reader.ReadArray<UnityEngine.Material>(); //LineRenderer.materials
		data.sharedMaterials = reader.ReadArray<UnityEngine.Material>(); //LineRenderer.sharedMaterials
		data.lightmapIndex = reader.Read<System.Int32>(); //LineRenderer.lightmapIndex
		data.realtimeLightmapIndex = reader.Read<System.Int32>(); //LineRenderer.realtimeLightmapIndex
		data.lightmapScaleOffset = reader.Read<UnityEngine.Vector4>(); //LineRenderer.lightmapScaleOffset
		data.motionVectorGenerationMode = reader.Read<UnityEngine.MotionVectorGenerationMode>(); //LineRenderer.motionVectorGenerationMode
		data.realtimeLightmapScaleOffset = reader.Read<UnityEngine.Vector4>(); //LineRenderer.realtimeLightmapScaleOffset
		data.lightProbeUsage = reader.Read<UnityEngine.Rendering.LightProbeUsage>(); //LineRenderer.lightProbeUsage
		data.lightProbeProxyVolumeOverride = reader.Read<UnityEngine.GameObject>(); //LineRenderer.lightProbeProxyVolumeOverride
		data.probeAnchor = reader.Read<UnityEngine.Transform>(); //LineRenderer.probeAnchor
		#if UNITY_2018_1_OR_NEWER
		data.reflectionProbeUsage = reader.Read<UnityEngine.Rendering.ReflectionProbeUsage>(); //LineRenderer.reflectionProbeUsage
		#endif
		data.sortingLayerName = reader.Read<System.String>(); //LineRenderer.sortingLayerName
		data.sortingLayerID = reader.Read<System.Int32>(); //LineRenderer.sortingLayerID
		data.sortingOrder = reader.Read<System.Int32>(); //LineRenderer.sortingOrder
		data.lightmapScaleOffset = reader.Read<UnityEngine.Vector4>(); //LineRenderer.lightmapScaleOffset
		data.probeAnchor = reader.Read<UnityEngine.Transform>(); //LineRenderer.probeAnchor
		data.shadowCastingMode = reader.Read<UnityEngine.Rendering.ShadowCastingMode>(); //LineRenderer.shadowCastingMode
		#if UNITY_2018_1_OR_NEWER
		data.lightProbeUsage = reader.Read<UnityEngine.Rendering.LightProbeUsage>(); //LineRenderer.lightProbeUsage
		#endif
		data.SetPositions(reader.ReadArray<UnityEngine.Vector3>()); //UnityEngine.LineRenderer.SetPositions
	}
}
