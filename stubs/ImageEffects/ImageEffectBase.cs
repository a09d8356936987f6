// Stand-in for the standard assets' camera image effect base: holds the effect's shader and material.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material m_Material;

	protected Material material
	{
		get
		{
			if (m_Material == null) m_Material = new Material(shader);
			return m_Material;
		}
	}
}
