/*
 * Frames one model in front of a preview camera, which can render into a RenderTexture. Awake
 * stores the singleton and finds the camera's parent (the pivot) and the pivot's parent (the
 * root). Set then moves the model under PlaceModel, puts each active mesh on the "GunsCamera"
 * layer, and places the camera from the combined bounds. Active(false) turns off the camera and
 * the rotation script and forgets the model. Awake must run before Set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CamViewScrN : MonoBehaviour {
    #region FIELDS
    /// <summary>
    /// Last instance to run Awake; other code reaches the preview through it.
    /// </summary>
    public static CamViewScrN I;
    Transform camTransform;
    Transform camRoot;
    Transform camPivot;

    public Camera Cam;

    public Transform PlaceModel;
    public RotateObjectOnPlace RotateScript;
    private Transform targetTransform;
    private GameObject targetObject;
    private RenderTexture renderTexture;
    private Int32 previewLayer;

    public float TESTFLOAT = 2f;
    public float TESTFLOAT2 = 2f;
    #endregion
    #region TEMPLATE METHODS
    private void Awake() {
        I = this;
        previewLayer = LayerMask.NameToLayer("GunsCamera");
        camTransform = Cam.transform;
        // The camera needs both a parent and a grandparent: SetCamera moves the grandparent (the
        // root) onto the model center and moves the camera locally along z.
        camPivot = Cam.transform.parent;
        camRoot = camPivot.parent;
    }
    #endregion
    #region BASE METHODS
    public void Set(GameObject model) {
        if (model == null) {
            return;
        }
        targetObject = model;
        targetTransform = model.transform;
        if (!targetObject.activeSelf) {
            targetObject.SetActive(true);
        }
        SetCamera();
        Active(true);
    }

    public void SetRenderTexture(Int32 w, Int32 h) {
        renderTexture = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        Cam.targetTexture = renderTexture;
    }

    public void SetRenderTexture(RenderTexture newRT) {
        if (newRT == renderTexture || newRT == null) {
            return;
        }
        // Both fields are set in one expression so they stay in step; passing null or the current
        // texture changes nothing.
        renderTexture = Cam.targetTexture = newRT;
    }

    public void RemoveRenderTexture() {
        renderTexture = Cam.targetTexture = null;
    }

    public RenderTexture GetRenderTexture() {
        return renderTexture;
    }

    public void Active(Boolean state) {
        RotateScript.enabled = state;
        Cam.enabled = state;
        if (!state) {
            // The model is only dropped here; it stays parented under PlaceModel.
            targetTransform = null;
            targetObject = null;
        }
    }

    private void SetCamera() {
        targetTransform.SetParent(PlaceModel, true);
        targetTransform.localPosition = TransEx.V3Zero;
        targetTransform.localRotation = TransEx.RotZero;
        // Only active renderers count; a model with none throws here on renderers[0].
        MeshRenderer[] renderers = targetObject.GetComponentsInChildren<MeshRenderer>(false);

        Bounds modelBounds = renderers[0].bounds;
        renderers[0].gameObject.layer = previewLayer;
        Bounds otherBound;
        Vector3 center = modelBounds.center;

        for (Int32 i = 1; i < renderers.Length; i++) {
            renderers[i].gameObject.layer = previewLayer;
            otherBound = renderers[i].bounds;
            modelBounds.Encapsulate(otherBound);
            center += otherBound.center;
        }
        // center is the mean of each renderer's own bounds center, not the center of the combined
        // bounds; two renderers centered at x=0 and x=4 give x=2 whatever their sizes.
        center /= renderers.Length;

        Vector3 modelSize = modelBounds.size;
        // Picks the largest of the three bounds dimensions.
        float offset = modelSize.x > modelSize.y ? (modelSize.x > modelSize.z ? modelSize.x : modelSize.z) : (modelSize.y > modelSize.z ? modelSize.y : modelSize.z);
        float offsetZ = (modelSize.z + modelSize.y + modelSize.x) / 3f;

        // Distance at which that largest dimension fills the vertical field of view; offset 2 with
        // fieldOfView 60 gives 1 / tan(30°) ≈ 1.73.
        float camDistance = offset * 0.5F / Mathf.Tan(Cam.fieldOfView * 0.5F * Mathf.Deg2Rad);

        Vector3 localPosCam;
        localPosCam.x = localPosCam.y = 0F;
        // Adds half the mean of the three dimensions to the distance; sizes (2, 1, 3) give offsetZ
        // 2, so the camera moves back 1 more.
        localPosCam.z = -(camDistance + offsetZ * 0.5f);
        camTransform.localPosition = localPosCam;
        camRoot.position = center;
    }
    #endregion
}
