/*
 * Keeps reusable objects in a growable array used as a stack and falls back to a factory when the
 * stack is empty. It also defines plain data holders describing a sound to play and a pooled audio
 * source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolElement<T> where T : class {
	private const int defaultCountCreate = 1;
	private const int defaultCapacity = 10;
	private T[] elements;
	public int CountElements;

	private IFactoryElement<T> factory;

	/// <summary>
	/// Negative arguments become zero and countCreate is capped at capacity, so the prefill loop
	/// never runs past the array.
	/// </summary>
	public PoolElement(IFactoryElement<T> _factory, int capacity = defaultCapacity, int countCreate = defaultCountCreate) {
		factory = _factory;
		if (countCreate < 0)
			countCreate = 0;
		if (capacity < 0)
			capacity = 0;
		if (countCreate > capacity)
			countCreate = capacity;
		elements = new T[capacity];
		T _createdElement;
		for (int i1 = 0; i1 < countCreate; i1++) {
			if (factory.CreateElement (out _createdElement)) {
				elements [CountElements] = _createdElement;
				CountElements++;
			}
		}
	}

	public void ReturnElement(T elem) {
		if (elem == null)
			return;
		// When full, the array grows by ten slots and keeps its entries, so a full pool of 10
		// becomes 20 slots; an empty zero-capacity pool becomes 10.
		if (CountElements == elements.Length) {
			T[] tmp = new T[elements.Length + defaultCapacity];
			for (int i1 = 0; i1 < elements.Length; i1++)
				tmp [i1] = elements [i1];
			elements = tmp;
		}
		elements [CountElements++] = elem;
	}

	public bool GetElement(out T elem) {
		// Pops from the top and discards null slots along the way; only when nothing usable
		// remains does it ask the factory and return that result.
		for (int i1 = CountElements - 1; i1 >= 0; i1--) {
			elem = elements[i1];
			CountElements--;
			if (elem == null)
				continue;
			return true;
		}
		return factory.CreateElement (out elem);
	}

	public void RemoveElement(T elem) {
		if (elem == null)
			return;
		for (int i1 = CountElements - 1; i1 >= 0; i1--) {
			// Only the topmost match is removed: the top entry moves into its slot, which keeps
			// stored items contiguous but changes their order.
			if (elements[i1] == elem) {
				elements[i1] = elements[CountElements - 1];
				elements[CountElements - 1] = null;
				CountElements--;
				return;
			}
		}
	}
}

public class AudioSourceInfo {
	public AudioClip Clip;
	public AudioData SettingsSource;
	public Vector3 Pos;
}

public class AudioSourceData {
	public Transform TF;
	public GameObject GO;
	public AudioSource AS;
	public PoolElement<AudioSourceData> pool;
	public float LifeTime;
	public float CurLifeTime;
	public bool UnscaleTime;
	public bool IsPool;
	public bool UnLimit;
	public int ID;
}

/// <summary>
/// How a clip is played: as a 3D sound at its position (else 2D), looped, on unscaled time (it
/// goes on through a pause, though not through a deep pause).
/// </summary>
[Flags]
public enum AudioFlags {
	Is3DSound = 1,
	Loop = 2,
	UnscaledTime = 4,
}

/// <summary>
/// The game's sound. Registers the scene's audio sources so that a pause reaches them, and plays clips at a
/// position from a pool of sources; a pooled source goes back to the pool when its lifetime is up.
/// A pause stops every sound that is not on unscaled time; a deep pause stops them all.
/// </summary>
public static class AudioController {
	private class FactoryAudioSource : IFactoryElement<AudioSourceData> {
		public bool CreateElement(out AudioSourceData elem) {
			GameObject go = new GameObject("PoolAudioSource");
			UnityEngine.Object.DontDestroyOnLoad(go);
			AudioSource source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			elem = new AudioSourceData() { GO = go, TF = go.transform, AS = source, IsPool = true };
			return true;
		}
	}

	/// <summary>
	/// Counts the lifetimes of the pooled sounds each frame.
	/// </summary>
	private class AudioControllerUpdater : MonoBehaviour {
		void Update() {
			UpdateSources();
		}
	}

	private static PoolElement<AudioSourceData> pool;
	private static AudioControllerUpdater updater;
	//registered and playing sources
	private static List<AudioSourceData> sources = new List<AudioSourceData>();
	private static int lastID;
	private static bool paused, deepPaused;

	/// <summary>
	/// The returned id unregisters the source. A source on unscaled time is not stopped by a pause.
	/// </summary>
	public static int RegisterSource(AudioSource source, bool unscaleTime = true) {
		AudioSourceData data = new AudioSourceData() {
			AS = source, GO = source.gameObject, TF = source.transform, UnscaleTime = unscaleTime, UnLimit = true, ID = ++lastID
		};
		sources.Add(data);
		SetPause(data);
		return data.ID;
	}

	/// <summary>
	/// A new source of the scene (on its own GameObject), registered.
	/// </summary>
	public static void RegisterFreeSource(out AudioSource source, bool unscaleTime = true) {
		source = new GameObject("FreeAudioSource").AddComponent<AudioSource>();
		source.playOnAwake = false;
		RegisterSource(source, unscaleTime);
	}

	public static void UnRegisterSource(int id) {
		for (int i1 = sources.Count - 1; i1 >= 0; i1--) {
			if (sources[i1].ID == id) {
				sources.RemoveAt(i1);
				return;
			}
		}
	}

	/// <summary>
	/// The flags as a number: 1 is Is3DSound, 2 Loop, 4 UnscaledTime.
	/// </summary>
	public static void PlaySoundAtPosition(AudioClip clip, Vector3 pos, int flags, float volume = 1f, float lifeTime = -1f) {
		PlaySoundAtPosition(clip, pos, (AudioFlags)flags, volume, lifeTime);
	}

	/// <summary>
	/// A negative lifeTime lasts the clip's length, or for ever when looped.
	/// </summary>
	public static void PlaySoundAtPosition(AudioClip clip, Vector3 pos, AudioFlags flags = 0, float volume = 1f, float lifeTime = -1f) {
		if (clip == null)
			return;
		Play(new AudioSourceInfo() {
			Clip = clip,
			Pos = pos,
			SettingsSource = new AudioData() { Flags = flags, Volume = volume, LifeTime = lifeTime }
		});
	}

	public static void Pause(bool state) {
		paused = state;
		SetPauseAll();
	}

	/// <summary>
	/// Stops every sound, those on unscaled time too, until it is lifted.
	/// </summary>
	public static void DeepPause(bool state) {
		deepPaused = state;
		SetPauseAll();
	}

	private static void Play(AudioSourceInfo info) {
		if (pool == null)
			pool = new PoolElement<AudioSourceData>(new FactoryAudioSource());
		if (updater == null) {
			updater = new GameObject("AudioController").AddComponent<AudioControllerUpdater>();
			UnityEngine.Object.DontDestroyOnLoad(updater.gameObject);
		}
		AudioSourceData data;
		// Sources destroyed since they were pooled are dropped.
		do {
			if (!pool.GetElement(out data))
				return;
		} while (data.GO == null);

		AudioData settings = info.SettingsSource;
		bool loop = (settings.Flags & AudioFlags.Loop) != 0;
		data.pool = pool;
		data.ID = ++lastID;
		data.UnscaleTime = (settings.Flags & AudioFlags.UnscaledTime) != 0;
		data.UnLimit = loop && settings.LifeTime < 0f;
		data.LifeTime = settings.LifeTime < 0f ? info.Clip.length : settings.LifeTime;
		data.CurLifeTime = 0f;
		data.TF.position = info.Pos;
		data.AS.clip = info.Clip;
		data.AS.volume = settings.Volume;
		data.AS.loop = loop;
		data.AS.spatialBlend = (settings.Flags & AudioFlags.Is3DSound) != 0 ? 1f : 0f;
		data.AS.Play();
		sources.Add(data);
		SetPause(data);
	}

	private static void UpdateSources() {
		for (int i1 = sources.Count - 1; i1 >= 0; i1--) {
			AudioSourceData data = sources[i1];
			if (data.GO == null) {
				sources.RemoveAt(i1);
				continue;
			}
			if (!data.IsPool || data.UnLimit || IsPaused(data))
				continue;
			data.CurLifeTime += data.UnscaleTime ? Time.unscaledDeltaTime : Time.deltaTime;
			if (data.CurLifeTime >= data.LifeTime) {
				data.AS.Stop();
				sources.RemoveAt(i1);
				data.pool.ReturnElement(data);
			}
		}
	}

	private static bool IsPaused(AudioSourceData data) {
		return deepPaused || (paused && !data.UnscaleTime);
	}

	private static void SetPauseAll() {
		for (int i1 = sources.Count - 1; i1 >= 0; i1--)
			SetPause(sources[i1]);
	}

	private static void SetPause(AudioSourceData data) {
		if (data.AS == null)
			return;
		if (IsPaused(data))
			data.AS.Pause();
		else
			data.AS.UnPause();
	}
}
