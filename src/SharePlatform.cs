/*
 * Captures the screen into a reusable texture and shares it, with a message picked at random for
 * how the run ended, through the Android share sheet. TakeScreenshot waits, turns on a screenshot
 * camera, and keeps it on until the capture coroutine has read the frame into Screenshot. Share
 * must run after that, since ShareToPlatform encodes Screenshot to PNG, writes it to the
 * persistent data folder and passes the file URI and text to a send chooser. m_screenshotReady is
 * the flag the two coroutines share.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class SharePlatform : SingletonBehaviour<SharePlatform> 
{
    public Texture2D Screenshot { get; private set; }
    private string m_gameiOSURL = "https://itunes.apple.com/app/space-frontier/id1252963998";

    public Camera m_screenshotCamera;
    private bool m_screenshotReady;

    private void Start()
    {
        m_screenshotCamera.gameObject.SetActive(false);
    }

    public void TakeScreenshot(float delayBeforeScreenshot)
    {
        // Each call starts its own routine; overlapping calls share m_screenshotReady and the one
        // Screenshot texture.
        StartCoroutine(ScreenshotRoutine(delayBeforeScreenshot));
    }

    private IEnumerator ScreenshotRoutine(float delayBeforeScreenshot)
    {
        yield return new WaitForSeconds(delayBeforeScreenshot);
        m_screenshotCamera.gameObject.SetActive(true);

        // Cleared before capturing so the wait below cannot end on a flag left true by an earlier
        // capture.
        m_screenshotReady = false;
        Capture();

        while (!m_screenshotReady)
            yield return null;

        // The camera is on only until the pixels are read, so it renders just the frames of the
        // capture.
        m_screenshotCamera.gameObject.SetActive(false);
    }

    private void Capture()
    {
        // Full-screen source with zero offset, so the texture takes the screen size.
        StartCoroutine(Capture(new Rect(0, 0, Screen.width, Screen.height), 0, 0));
    }

    private IEnumerator Capture(Rect source, int destX, int destY)
    {
        // ReadPixels copies from what has been rendered, so it waits until the frame's rendering
        // is finished.
        yield return new WaitForEndOfFrame();

        // The texture must reach from the offset to the far edge of the copied area; a 1080 by
        // 1920 screen at offset 0 needs a 1080 by 1920 texture.
        int texWidth = destX + Mathf.RoundToInt(source.width);
        int texHeight = destY + Mathf.RoundToInt(source.height);

        // Created once without alpha or mipmaps and resized only when the screen size changed, so
        // repeated captures reuse one texture.
        if (Screenshot == null)
        {
            Screenshot = new Texture2D(texWidth, texHeight, TextureFormat.RGB24, false);
        }
        else if (Screenshot.width != texWidth || Screenshot.height != texHeight)
        {
            // Pixel contents after Resize are undefined, which does not matter because ReadPixels
            // overwrites the whole area.
            Screenshot.Resize(texWidth, texHeight);
        }

        yield return new WaitForEndOfFrame();

        Screenshot.ReadPixels(source, destX, destY, false);
        // ReadPixels fills only the CPU-side pixels; Apply uploads them to the GPU.
        Screenshot.Apply();

        // Ends the wait in ScreenshotRoutine on its next frame.
        m_screenshotReady = true;
    }

    public void ShareToPlatform(string text)
    {
        // A store link is appended, so every shared message ends with it.
        text += " https://play.google.com/store/apps/details?id=com.telbetor.spacefrontier";

        // Get screenshot PNG
        byte[] _bytes = Screenshot.EncodeToPNG();

        // Save screenshot
        Stream _stream = File.Open(Application.persistentDataPath + "/rocket-screenshot.png", FileMode.Create, FileAccess.Write);
        _stream.Write(_bytes, 0, _bytes.Length);
        _stream.Close();

        // Setup sharing
        AndroidJavaClass _androidJavaClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject _androidJavaObject = new AndroidJavaObject("android.content.Intent");
        // The intent setters return the intent itself, hence the typed Call.
        _androidJavaObject.Call<AndroidJavaObject>("setAction", _androidJavaClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass _androidJavaURI = new AndroidJavaClass("android.net.Uri");
        // The saved path is turned into a file URI that the receiving app reads as the image.
        AndroidJavaObject _androidJavaFile = _androidJavaURI.CallStatic<AndroidJavaObject>("parse", "file://" + Application.persistentDataPath + "/rocket-screenshot.png");

        _androidJavaObject.Call<AndroidJavaObject>("setType", "image/*");
        // The image goes in EXTRA_STREAM, and a fixed subject and the message in EXTRA_SUBJECT and
        // EXTRA_TEXT.
        _androidJavaObject.Call<AndroidJavaObject>("putExtra", _androidJavaClass.GetStatic<string>("EXTRA_STREAM"), _androidJavaFile);
        _androidJavaObject.Call<AndroidJavaObject>("putExtra", _androidJavaClass.GetStatic<string>("EXTRA_SUBJECT"), "Space Frontier");
        _androidJavaObject.Call<AndroidJavaObject>("putExtra", _androidJavaClass.GetStatic<string>("EXTRA_TEXT"), text);

        AndroidJavaClass _unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject _currentActivity = _unity.GetStatic<AndroidJavaObject>("currentActivity");

        // createChooser wraps the intent so the user picks the target app, which is launched from
        // Unity's current activity.
        AndroidJavaObject _chooser = _androidJavaClass.CallStatic<AndroidJavaObject>("createChooser", _androidJavaObject, "Share");
        _currentActivity.Call("startActivity", _chooser);
    }

    public void Share()
    {
        string shareText = string.Empty;

        // Picks the message pool from EndReason: no record, new record, landing (Mars text from
        // Earth, Europa text from Mars), or the explosion pool for any other reason.
        if (GameManager.Instance.EndReason == GameManager.EndSituation.NoRecord)
            shareText = RandomNoRecordText();
        else if (GameManager.Instance.EndReason == GameManager.EndSituation.NewRecord)
            shareText = RandomNewRecordText();
        else if (GameManager.Instance.EndReason == GameManager.EndSituation.LandedOnPlanet)
        {
            // A landing from any other origin leaves the message empty, so only the hashtag and
            // link are shared.
            if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
                shareText = RandomMarsText();
            else if (GameManager.CurrentPlanet.Origin == Planet.Type.Mars)
                shareText = RandomEuropaText();
        }
        else
            shareText = RandomExplosionText();

        shareText += " #SpaceFrontier";

        ShareToPlatform(shareText);
    }

    public string RandomNewRecordText()
    {
        string[] texts = {
        "Altitude gained, it seems like a new record! Look! Awesome!",
        "Flight altitude record achieved! Astronaut or Taikonaut? We share the news.",
        "Jean-François Pilâtre de Rozier salute a hero! It's easier with rockets.",
        "Launch gained huge combustion chamber pressures! Good flight mastering.",
        "The thrust-to-weight ratio was perfect. This is a milestone to our country.",
        "The combustion chambers of the D-1180 unit made a NEW RECORD!",
        "Payload delivered. Now we wait for a pizza. PARTY!! THAT WAS A RECORD!"
        };

        // Random.Range on ints excludes the upper bound, so each line is equally likely and the
        // index stays inside the array; the other pickers work the same way.
        int index = Random.Range(0, texts.Length);
        return texts[index];
    }

    public string RandomNoRecordText()
    {
        string[] texts = {
        "Malfunction from my retina to hand. Too slow. Let's play again!",
        "This was rocket with too much nitrogen. But it was this hero's fault.",
        "Separate fuel and oxidiser components were calculated wrong.",
        "Too low pressure was provided to the nozzle. It choked. Kaboom.",
        "Rocket had too few degrees of freedom. Part change too late.",
        "Impulse varied with pressure, a quantity was not easy to calculate. Bang.",
        "Next time we use Bolls-Boyce/Secma Race 593 turbojet with reheat."
        };

        int index = Random.Range(0, texts.Length);
        return texts[index];
    }

    public string RandomExplosionText()
    {
        string[] texts = {
        "Survived, but we need records, not results!",
        "Rocket looks good. Look how cool it is. It's... hmm.. what?",
        "Congress is advocating for the initiation of next launch.Tomorrow.",
        "Time flies like s ripple in a gravitional wave.Normal launch.",
        "William Moore, you were the first.Forgotten hero.We remember you.",
        "Let's all tweet this. If we get 1 million tweets we add moon #TOMOON",
        "Phew! Gladly rocket is intact.",
        "Propellant mass part is the portion of a vehicle's mass that don't go up.",
        "Nowdays you can get to space.Just have guts and money.Or this game.",
        "See, I did it!Look ma no hands!What.Sorry I felt a sleep.",
        "Time the paradox.",
        "Galilean moons.There are four of those.Maybe we should visit them?",
        "Place of a body moving in a given elliptic trajectory at anytime.Newton?"
        };

        int index = Random.Range(0, texts.Length);
        return texts[index];
    }

    public string RandomMarsText()
    {
        string[] texts = {
        "We reached Mars! Buzz look! #BuzzAldrin",
        "Landed on Mars, a one-way trip. Look #ElonMusk",
        "Is it possible for life to become multi-planetarian? #ElonMusk we did it.",
        "Radioisotope Thermoelectric Generators(RTGs) are online.",
        "The Z-2 and eXploration Suit intact. We are on MARS!",
        "The Sabatier System works. We can now drink our pee. Nice.",
        "Hera online. How to use it? Ask Ronita or Joseph.",
        "Merlin 1D Vacuum throttle down to 39%! #ElonMusk it worked!",
        "Falcon 9 Block 5 was good. Just as you said #ElonMusk",
        "GTO(27°) 6, 400 kg LEO(28, 5°) Data sended."
        };

        int index = Random.Range(0, texts.Length);
        return texts[index];
    }

    public string RandomEuropaText()
    {
        string[] texts = {
        "Artemis project sending data! We are in EUROPA!",
        "Third Odyssey may start just like 2010 predicted.",
        "Surface temp 103 K. Making hole in ice.",
        "Look, friends and family! I can see Jupiter here!",
        "Receiving 540 rem of radiation. It's still nice here in EUROPA.",
        "#ElonMusk we are here! At EUROPA!",
        "Buzz, look at this view! We love you! #BuzzAldrin",
        "I can see lights under this ice sheet. Can there be life?",
        "JPL Clipper phase IV operational #JPL #NASA",
        "ELM Team Members we salute you here! #NASA"
        };

        int index = Random.Range(0, texts.Length);
        return texts[index];
    }
}
