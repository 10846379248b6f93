/*
 * Keeps reusable objects in a growable array used as a stack and falls back to a factory when the
 * stack is empty. It also defines plain data holders describing a sound to play and a pooled audio
 * source.
 */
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
				elements [i1] = _createdElement;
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
