/*
 * Groups the game's sound effects into one serializable class, so that a component holding a field
 * of this type shows every clip in the Unity inspector, where the clips are assigned. Each field
 * holds one clip, except reachMars, which is an array.
 */
using UnityEngine;

/// <summary>
/// Unity serializes a plain nested class only when it carries this attribute, and without it the
/// inspector assignments would not be kept.
/// </summary>
[System.Serializable]
public class AudioClipList
{
  public AudioClip countDown01;
  public AudioClip countDown02;
  public AudioClip countDown03;

  public AudioClip thrusterFirstStage;
  public AudioClip thrusterMiddleStages;
  public AudioClip thrusterSmallPieces;

  public AudioClip changeThruster;

  public AudioClip rocketExplosion01;
  public AudioClip rocketExplosion02;

  public AudioClip endFlight;
  public AudioClip endWaitTime;

  public AudioClip preParachute;
  public AudioClip parachuteOpen;

  public AudioClip newHighscore;
  public AudioClip normalScore;

  public AudioClip goingThroughClouds;
  public AudioClip smallExplosion;
  public AudioClip perfectHit;

  public AudioClip perfect01;
  public AudioClip perfect02;
  public AudioClip perfect03;

  public AudioClip buttonClick;
  public AudioClip buttonGachaActivate;
  public AudioClip gachaScrollTick;
  public AudioClip stopGacha;
  public AudioClip gachaWin;

  public AudioClip rocketConstruct;
  public AudioClip rocketExplosionBig;

  public AudioClip spawnFirstPeople;
  public AudioClip spawnPeople;
  public AudioClip peopleGoRocket;
  public AudioClip peopleAppearOnMars;

  public AudioClip[] reachMars;
}
