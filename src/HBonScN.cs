/*
 * Keeps a health bar canvas in the scene. Every 10 seconds it spawns HealthBarPrefab when
 * EnemyHealCtrlN has no instance or none of the canvases it spawned survive.
 */
using System.Collections.Generic;
using UnityEngine;

public class HBonScN : MonoBehaviour
{
    public GameObject HealthBarPrefab;

    public List<GameObject> prefabsOnScene;

	public static HBonScN Instance;

    private void Awake() {
        Instance = this;
    }

	private void Start() {
		prefabsOnScene = new List<GameObject>();

		InvokeRepeating("FindObjects", 0f, 10f);
	}

    private void FindObjects() {
        // With no EnemyHealCtrlN instance the list is reset and a canvas spawned, whether or not
        // earlier ones remain.
        if (EnemyHealCtrlN.Instance == null) {
            prefabsOnScene.Clear();
            GameObject healthCanvas = Instantiate(HealthBarPrefab);
            prefabsOnScene.Add(healthCanvas);
        } else {
            bool canvasLeft = false;
            // canvasLeft is true when a spawned canvas still exists; only when none survives is a
            // new one spawned.
            foreach (GameObject canvas in prefabsOnScene) {
                if (canvas != null) {
                    canvasLeft = true;
                    break;
                }
            }
            if (!canvasLeft) {
                prefabsOnScene.Clear();
                GameObject healthCanvas = Instantiate(HealthBarPrefab);
                prefabsOnScene.Add(healthCanvas);
            }
        }
    }
}
