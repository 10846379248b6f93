/*
 * Full-screen effect that blits the camera image through a TV_VHS shader, passing four tunable
 * values, looping time and source size. The four values are mirrored in static fields shared by
 * all instances. OnValidate and Start copy inspector values into them, and in play mode Update
 * copies them back, so setting the statics drives every instance.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
[AddComponentMenu ("Filters/TV_NOISE")]
public class TV_NOISE : MonoBehaviour {


	void Start () {
		ChangeValue = Cryptage;
		ChangeValue2 = Parasite;
		ChangeValue3 = Calibrage;
		ChangeValue4 = WhiteParasite;
		// Overrides any inspector shader. If Shader.Find returns null, OnRenderImage just copies
		// the image.
		SCShader = Shader.Find("CameraFilterPack/TV_VHS");

		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			if (Application.isPlaying && NotSupport != null){
				NotSupport();
			}
			return;
		}
	}
	
	public Shader SCShader;
	private float TimeX = 1.0f;
	private Vector4 ScreenResolution;
	private Material SCMaterial;

	public event UnityAction NotSupport;
	
	[Range(1.0f, 256.0f)]
	public float Cryptage = 64;

	[Range(1.0f, 100.0f)]
	public float Parasite = 32;

	[Range(0.0f, 3.0f)]
	public float Calibrage;

	[Range(0.0f, 1.0f)]
	public float WhiteParasite = 1;

	public static float ChangeValue;
	public static float ChangeValue2;
	public static float ChangeValue3;
	public static float ChangeValue4;



	
	Material material
	{
		get
		{
			if (SCMaterial == null)
			{
				// Built on first render and hidden from the scene and from saving. OnDisable
				// destroys it.
				SCMaterial = new Material(SCShader);
				SCMaterial.hideFlags = HideFlags.HideAndDontSave;		
			}
			return SCMaterial;
		}
	}
	
	void OnRenderImage (RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if (SCShader != null)
		{
			TimeX += Time.deltaTime;
			// Time fed to the shader restarts at zero after passing 100 seconds.
			if (TimeX > 100) TimeX = 0;
			material.SetFloat("_TimeX", TimeX);
			material.SetFloat("_Value", Cryptage); 
			material.SetFloat("_Value2", Parasite); 
			material.SetFloat("_Value3", Calibrage); 
			material.SetFloat("_Value4", WhiteParasite); 
			material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width, sourceTexture.height,0,0));	
			Graphics.Blit(sourceTexture, destTexture, material);
		}
		else
		{
			Graphics.Blit(sourceTexture, destTexture);
		}
		
	}
	
	void OnValidate (){
		ChangeValue = Cryptage;
		ChangeValue2 = Parasite;
		ChangeValue3 = Calibrage;
		ChangeValue4 = WhiteParasite;
	}
	
	void Update (){
		if(Application.isPlaying){

			Cryptage = ChangeValue;
			Parasite = ChangeValue2;
			Calibrage = ChangeValue3;
			WhiteParasite = ChangeValue4;

		}
	}
	
	void OnDisable()
	{
		if(SCMaterial)
		{
			DestroyImmediate(SCMaterial);
		}

		
	}
	
}
