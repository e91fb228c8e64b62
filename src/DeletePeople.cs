/*
 * Trigger that destroys objects tagged People, playing a boarding sound only during Ignition.
 */
using UnityEngine;

public class DeletePeople : MonoBehaviour {
    void OnTriggerEnter(Collider col) {
        if(col.tag == "People") {
            if(GameManager.State == GameState.Ignition) {
                AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.peopleGoRocket);
            }

            Destroy(col.gameObject);
        }
    }
}
