/*
 * Shows a map zone's owner with a sprite that fades out and back in when the owner changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapZoneOwner : MonoBehaviour
{
    public enum Owner
    {
        None,
        Player,
        Martinez
    }
    public SpriteRenderer zoneRenderer;
    public static Color cHidden = new Color(1f, 1f, 1f, 0f);
    public static float fadeTime = 1f;
    [SerializeField]
    Owner _owner;
    public Owner owner
    {
        get { return _owner; }
        // Assigning starts a fade coroutine; the getter keeps returning the old owner until the
        // fade-out ends.
        set { StartCoroutine(ChangeOwner(value)); }
    }

    public Owner chTo = Owner.None;

    public Sprite[] zoneSprites;

    private void Awake()
    {
        // Without a SpriteRenderer the component removes itself, since every fade writes to it.
        if (zoneRenderer == null)
        {
            zoneRenderer = GetComponent<SpriteRenderer>();
        }
        if (zoneRenderer == null)
        {
            Debug.LogError("No zone sprite to change on gameobject " + gameObject.name);
            Destroy(this);
            return;
        }
    }

    IEnumerator ChangeOwner(Owner newOwner)
    {
        // Setting the current owner again does nothing. Changing from None skips the fade-out, and
        // changing to None leaves the zone hidden.
        if (newOwner == _owner)
        {
            yield break;
        }
        float now, end;
        if (_owner != Owner.None)
        {
            now = Time.realtimeSinceStartup;
            end = now + fadeTime;
            while (now < end)
            {
                now = Time.realtimeSinceStartup;
                // The blend factor falls from 1 to 0, so the colour goes from white to
                // transparent. Real time is used, so a zero time scale does not stall the fade.
                zoneRenderer.color = Color.Lerp(cHidden, Color.white, (end - now) / fadeTime);
                yield return null;
            }
        }
        _owner = newOwner;
        if (_owner != Owner.None)
        {
            // Player picks zoneSprites[0] and Martinez picks zoneSprites[1].
            zoneRenderer.sprite = zoneSprites[(int)_owner - 1];
            now = Time.realtimeSinceStartup;
            end = now + fadeTime;
            while (now < end)
            {
                now = Time.realtimeSinceStartup;
                zoneRenderer.color = Color.Lerp(Color.white, cHidden, (end - now) / fadeTime);
                yield return null;
            }
        }
    }

}
