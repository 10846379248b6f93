/*
 * Holds dialog content as an array of text records and a matching array of RecordDialogAudio, each
 * carrying a clip, a play time and an isNotPausing flag.
 */
using UnityEngine;
using UnityEngine.UI;



public struct DialogData
{
	public DialogViewer.RecordDialog[] text;
	public RecordDialogAudio[] audio;

	public DialogData(DialogViewer.RecordDialog[] te, RecordDialogAudio[] au)
	{
		text = te;
		audio = au;
	}
}
public struct RecordDialogAudio
{
	public AudioClip audio;
	public float time;
	public bool isNotPausing;

	public RecordDialogAudio(AudioClip au, bool pau = false)
	{
		audio = au;
		time = au.length;
		isNotPausing = pau;
	}

	public RecordDialogAudio(AudioClip au, float ti, bool pau = false)
	{
		audio = au;
		time = ti;
		isNotPausing = pau;
	}

	/// <summary>
	/// String overloads load the clip with Resources.Load by path; without an explicit time, the
	/// clip's own length is used.
	/// </summary>
	public RecordDialogAudio(string au, bool pau = false)
	{
		audio = Resources.Load(au) as AudioClip;
		time = audio.length;
		isNotPausing = pau;
	}

	public RecordDialogAudio(string au, float ti, bool pau = false)
	{
		audio = Resources.Load(au) as AudioClip;
		time = ti;
		isNotPausing = pau;
	}
}
