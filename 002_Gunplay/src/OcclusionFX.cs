/*
 * Swaps the shader on every material of this object's renderer to one of six see-through looks,
 * and pushes the matching inspector values into those materials. Start caches the renderer and
 * looks up the six shaders by name, then applies a shader and its parameters once. Each Update
 * re-sends the current effect's parameters, so inspector edits take effect live, and swaps shaders
 * only when m_fx differs from the applied m_currFx. In play mode each renderer's own material
 * copies are edited, but outside play mode the shared materials are edited, so other renderers
 * that use them change too.
 */
using UnityEngine;

public class OcclusionFX : MonoBehaviour
{
	public enum EFX {
		EFX_Translucency,
		EFX_Pattern,
		EFX_Wireframe,
		EFX_XRay,
		EFX_Stripe,
		EFX_Outline
	};

	// Inspector parameters
	public EFX m_fx = EFX.EFX_XRay;

	[Header("Translucency")]
	[Range(0.1f, 0.5f)] 
	public float m_Alpha = 0.3f;
	public Color m_Tint = Color.white;
	public float m_TintIntensity = 1.0f;

	[Header("Pattern")]
	public Texture2D m_PatternTex;
	public float m_PatternScale = 64;
	public Color m_PatternColor = Color.yellow;

	[Header("Wireframe")]
	[Range(1.0f, 2000)] 
	public float m_WireThickness = 800;
	[Range(0.0f, 1.0f)] 
	public float m_WireClipThreshold = 0.5f;
	public Color m_WireColor = Color.green;

	[Header("XRay")]
	public Color m_EmissionColor = Color.white;
	public Color m_XrayColor = Color.green;
	[Range(0.01f, 2)] public float m_XrayPower = 0.1f;

	public Color m_StripeColor = new Color (1,0.8f,0,1);
	[Range(0.05f, 0.5f)] public float m_StripeWidth = 0.1f;
	[Range(0.1f, 10)] public float m_StripeDensity = 5.0f;
	[Header("Stripe")]
	public Texture2D m_StripeTex;

	[Header("Outline")]
	[Range(0.01f, 0.1f)] public float m_OutlineWidth = 0.03f;
	public Color m_OutlineColor = new Color(0,1,0,1);


	// Private variables
	private Shader m_SdrTranslucency;
	private Shader m_SdrPattern;
	private Shader m_SdrWireframe;
	private Shader m_SdrXRay;
	private Shader m_SdrStripe;
	private Shader m_SdrOutline;
	/// <summary>
	/// Effect whose shader is applied now; it starts as XRay whatever m_fx holds, so Start applies
	/// XRay, and a different m_fx is only picked up by the first Update.
	/// </summary>
	private EFX m_currFx = EFX.EFX_XRay;
	private Renderer m_Renderer;


	/// <summary>
	/// Renderer.materials returns this renderer's own material instances and creates them on first
	/// access, while sharedMaterials returns the assets that other renderers also use.
	/// </summary>
	Material[] GetMaterials() {
		if (Application.isPlaying) {
			return m_Renderer.materials;
		} else {
			return m_Renderer.sharedMaterials;
		}
	}

	void SetMaterialsFloat(string name, float f) {
		Material[] mats = GetMaterials();
		for (int i = 0; i < mats.Length; ++i) {
			mats[i].SetFloat(name, f);
		}
	}

	void SetMaterialsColor(string name, Color c) {
		Material[] mats = GetMaterials();
		for (int i = 0; i < mats.Length; ++i) {
			mats[i].SetColor(name, c);
		}
	}

	void SetMaterialsTexture(string name, Texture t) {
		Material[] mats = GetMaterials();
		for (int i = 0; i < mats.Length; ++i) {
			mats[i].SetTexture(name, t);
		}
	}

	void SetMaterialsShader(Shader sdr) {
		Material[] mats = GetMaterials();
		for (int i = 0; i < mats.Length; ++i) {
			mats[i].shader = sdr;
		}
	}

	// Use this for initialization
	void Start () {
		// Must be set before any material helper runs, since they all read m_Renderer.
		m_Renderer = GetComponent<Renderer>();

		// Shaders are looked up once by name here and reused by ChangeFXShader on every later
		// switch.
		m_SdrTranslucency = Shader.Find("Occlusion FX/Translucency");
		m_SdrPattern = Shader.Find("Occlusion FX/Pattern");
		m_SdrWireframe = Shader.Find("Occlusion FX/Wireframe");
		m_SdrXRay = Shader.Find("Occlusion FX/XRay");
		m_SdrStripe = Shader.Find("Occlusion FX/Stripe");
		m_SdrOutline = Shader.Find("Occlusion FX/Outline");

		ChangeFXShader();
		UpdateFXParameters();
	}

	void Update () {
		// Runs before the change check, so on a frame where m_fx changes, the old effect's values
		// are sent and the new effect's values are first sent on the next frame.
		UpdateFXParameters();

		// Check fx change
		if (m_currFx != m_fx) {
			m_currFx = m_fx;

			ChangeFXShader();
		}
	}

	/// <summary>
	/// Writes only the applied effect's properties; the other effects' fields are not sent until
	/// that effect is chosen.
	/// </summary>
	void UpdateFXParameters()
	{
		if (m_currFx == EFX.EFX_Translucency) {
			SetMaterialsFloat("_Alpha", m_Alpha);
			SetMaterialsColor("_Tint", m_Tint);
			SetMaterialsFloat("_TintIntensity", m_TintIntensity);
		}
		else if (m_currFx == EFX.EFX_Pattern) {
			SetMaterialsTexture("_PatternTex", m_PatternTex);
			SetMaterialsFloat("_PatternScale", m_PatternScale);
			SetMaterialsColor("_PatternColor", m_PatternColor);
		}
		else if (m_currFx == EFX.EFX_Wireframe) {
			SetMaterialsFloat("_WireThickness", m_WireThickness);
			SetMaterialsFloat("_ClipThreshold", m_WireClipThreshold);
			SetMaterialsColor("_WireColor", m_WireColor);
		}
		else if (m_currFx == EFX.EFX_XRay) {
			SetMaterialsFloat("_XrayPower", m_XrayPower);
			SetMaterialsColor("_EmissionColor", m_EmissionColor);
			SetMaterialsColor("_XrayColor", m_XrayColor);
		}
		else if (m_currFx == EFX.EFX_Stripe) {
			SetMaterialsFloat("_StripeWidth", m_StripeWidth);
			SetMaterialsFloat("_StripeDensity", m_StripeDensity);
			SetMaterialsColor("_StripeColor", m_StripeColor);
			SetMaterialsTexture("_StripeTex", m_StripeTex);
		}
		else if (m_currFx == EFX.EFX_Outline){
			SetMaterialsColor("_OutlineColor", m_OutlineColor);
			SetMaterialsFloat("_Outline", m_OutlineWidth);
		}
	}


	/// <summary>
	/// Picks the cached shader for m_currFx, so callers must update m_currFx before calling this.
	/// </summary>
	void ChangeFXShader()
	{
		if (m_currFx == EFX.EFX_Translucency) {
			SetMaterialsShader(m_SdrTranslucency);
		}
		else if (m_currFx == EFX.EFX_Pattern) {
			SetMaterialsShader(m_SdrPattern);
		}
		else if (m_currFx == EFX.EFX_Wireframe) {
			SetMaterialsShader(m_SdrWireframe);
		}
		else if (m_currFx == EFX.EFX_XRay) {
			SetMaterialsShader(m_SdrXRay);
		}
		else if (m_currFx == EFX.EFX_Stripe) {
			SetMaterialsShader(m_SdrStripe);
		}
		else if (m_currFx == EFX.EFX_Outline) {
			SetMaterialsShader(m_SdrOutline);
		}
	}
}
