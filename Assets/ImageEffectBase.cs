/*
 * Shared base for camera image effects. Start turns the component off when image effects or the
 * shader are unsupported. Subclasses use a material that is built on first use and destroyed in
 * OnDisable.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
[AddComponentMenu("")] // Don't display in Image Effects as it's a base
public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	private Material m_Material;
	
	protected void Start()
	{
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
		
		if (!shader || !shader.isSupported)
			enabled = false;
	}

	protected Material material {
		get {
			if (m_Material == null) {
				m_Material = new Material(shader);
				// HideAndDontSave keeps the generated material out of the hierarchy and out of
				// saved scenes.
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}			
			return m_Material;
		}
	}

	protected void OnDisable() {
		if(m_Material)
			DestroyImmediate(m_Material);
	}
}
