using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frames one selected model in front of a dedicated camera and renders it into a texture; the last
/// instance to wake becomes the static I.
/// </summary>
public class CamViewScrN : MonoBehaviour {
    #region FIELDS
    public static CamViewScrN I;
    Transform camTFn;
    Transform camRootN;
    Transform CamPivotN;

    public Camera Cam;

    public Transform PlaceModel;
    public RotateObjectOnPlace RotateScript;
    private Transform targTFn;
    private GameObject targSelectGOn;
    private RenderTexture rendtN;
    private Int32 layerN;

    public float TESTFLOAT = 2f;
    public float TESTFLOAT2 = 2f;
    #endregion
    #region TEMPLATE METHODS
    private void Awake() {
        I = this;
        // Renderers of the framed model are moved to this layer, so the camera's culling mask is
        // expected to include it.
        layerN = LayerMask.NameToLayer("GunsCamera");
        camTFn = Cam.transform;
        // Needs the hierarchy root -> pivot -> camera: the root is moved to the model centre and
        // the camera is offset along local Z.
        CamPivotN = Cam.transform.parent;
        camRootN = CamPivotN.parent;
    }
    #endregion
    #region BASE METHODS
    /// <summary>
    /// A null model is ignored and leaves the current target and camera state as they are.
    /// </summary>
    public void Set(GameObject model) {
        if (model == null) {
            return;
        }
        targSelectGOn = model;
        targTFn = model.transform;
        if (!targSelectGOn.activeSelf) {
            targSelectGOn.SetActive(true);
        }
        SetCamera();
        Active(true);
    }

    /// <summary>
    /// The w and h arguments are not used; the texture is always 256x256 with a 24-bit depth
    /// buffer.
    /// </summary>
    public void SetRenderTexture(Int32 w, Int32 h) {
        rendtN = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        Cam.targetTexture = rendtN;
    }

    public void SetRenderTexture(RenderTexture newRT) {
        // Passing the current texture or null changes nothing; use RemoveRenderTexture to clear
        // the target.
        if (newRT == rendtN || newRT == null) {
            return;
        }
        rendtN = Cam.targetTexture = newRT;
    }

    public void RemoveRenderTexture() {
        rendtN = Cam.targetTexture = null;
    }

    public RenderTexture GetRenderTexture() {
        return rendtN;
    }

    public void Active(Boolean state) {
        RotateScript.enabled = state;
        Cam.enabled = state;
        // Deactivating also drops the target references, so SetCamera must only run after Set.
        if (!state) {
            targTFn = null;
            targSelectGOn = null;
        }
    }

    private void SetCamera() {
        targTFn.SetParent(PlaceModel, true);
        targTFn.localPosition = TransEx.V3Zero;
        targTFn.localRotation = TransEx.RotZero;
        // Only active renderers count; a model with none throws here on rendsN[0].
        MeshRenderer[] rendsN = targSelectGOn.GetComponentsInChildren<MeshRenderer>(false);

        Bounds modelBoundsN = rendsN[0].bounds;
        rendsN[0].gameObject.layer = layerN;
        Bounds otherBound;
        Vector3 center = modelBoundsN.center;

        for (Int32 i = 1; i < rendsN.Length; i++) {
            rendsN[i].gameObject.layer = layerN;
            otherBound = rendsN[i].bounds;
            modelBoundsN.Encapsulate(otherBound);
            // The centre is the plain average of renderer centres, not the bounds centre; e.g.
            // centres at x=0 and x=4 give x=2 whatever their sizes.
            center += otherBound.center;
        }
        center /= rendsN.Length;

        Vector3 modelSizeN = modelBoundsN.size;
        // Largest of the three bounds extents, used as the span that must fit the vertical field
        // of view.
        float offset = modelSizeN.x > modelSizeN.y ? (modelSizeN.x > modelSizeN.z ? modelSizeN.x : modelSizeN.z) : (modelSizeN.y > modelSizeN.z ? modelSizeN.y : modelSizeN.z);
        float offsetZ = (modelSizeN.z + modelSizeN.y + modelSizeN.x) / 3f;

        // Distance at which the span fills the view: size 2 with a 60° FOV gives 1 / tan(30°) ≈
        // 1.73.
        float camDstN = offset * 0.5F / Mathf.Tan(Cam.fieldOfView * 0.5F * Mathf.Deg2Rad);

        Vector3 localPosCam;
        localPosCam.x = localPosCam.y = 0F;
        // Pulled back by half the mean extent as well so the front face does not clip; size
        // (2,2,2) adds 1, giving z ≈ -2.73.
        localPosCam.z = -(camDstN + offsetZ * 0.5f);
        camTFn.localPosition = localPosCam;
        camRootN.position = center;
    }
    #endregion
}
