/*
 * Plain page with only the open and close behavior inherited from UIPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPage : UIPage 
{
    
}
