/*
 * Adds debug keys that work only in the Windows editor: D clears PlayerPrefs, R reloads the active
 * scene, and holding T runs game time at triple speed.
 */
using UnityEngine; 
using UnityEngine.SceneManagement; 
  
public class CommonShortcutKeys : MonoBehaviour {
    
    private void Update() {
		if (Application.platform != RuntimePlatform.WindowsEditor)
			return;
		
        if (Input.GetKeyDown(KeyCode.D))
            PlayerPrefs.DeleteAll();
        if (Input.GetKeyDown(KeyCode.R))
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		if (Input.GetKeyDown(KeyCode.T))
			Time.timeScale = 3f;
		else if (Input.GetKeyUp(KeyCode.T))
			Time.timeScale = 1f;
    }
  
}
