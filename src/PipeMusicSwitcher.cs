/*
 * Cross-fades pipe music between two AudioSources, the one on the parent object and the one on
 * this object, with the second carrying the treasure track. switchSongs moves the queued song to
 * current, picks the next one from the pipe tag and starts CrossFadeSongs. That coroutine shifts
 * volume from one source to the other in 0.05 steps at each end of frame, peaking at 0.5.
 */
using UnityEngine;
using System.Collections;

public class PipeMusicSwitcher : MonoBehaviour
{
    public AudioClip iceMusic;
    public AudioClip grassMusic;
    public AudioClip earthMusic;
    public AudioClip lavaMusic;
    public AudioClip treasureMusic;

    public AudioClip currentSong;
    public AudioClip nextSong;

    private float[] currentSongData;
    private float[] nextSongData;

    private AudioSource mainPipeSource;
    private AudioSource treasurePipeSource;

    void Start()
    {
        currentSong = iceMusic;
        // Starts with ice as current and treasure queued, matching the first two slots of the pipe
        // cycle.
        nextSong = treasureMusic;

        mainPipeSource = this.transform.parent.gameObject.GetComponent<AudioSource> ();
        treasurePipeSource = this.gameObject.GetComponent<AudioSource> ();
    }

    public void switchSongs(string pipeName)
    {
        currentSong = nextSong;

        // An unknown pipe name leaves nextSong as it was, which by now equals currentSong.
        switch (pipeName)
        {
            case "IcePipe":
                nextSong = iceMusic;
                break;

            case "GrassPipe":
                nextSong = grassMusic;
                break;

            case "EarthPipe":
                nextSong = earthMusic;
                break;

            case "LavaPipe":
                nextSong = lavaMusic;
                break;

            case "TreasurePipe":
                nextSong = treasureMusic;
                break;
        }

        StartCoroutine("CrossFadeSongs");
    }

    void Update()
    {

    }

    private IEnumerator CrossFadeSongs ()
    {
        // Fading into treasure music lowers the parent source while the local source plays the
        // treasure track. Any other song starts on the parent source while the local one fades
        // out. Each loop runs about twenty frames, and the closing assignments set exact end
        // volumes in case the float steps leave a remainder.
        if (nextSong == treasureMusic)
        {
            mainPipeSource.volume = 0.5f;
            mainPipeSource.clip = currentSong;

            treasurePipeSource.volume = 0;
            treasurePipeSource.clip = nextSong;
            treasurePipeSource.Play();

            float fadeProgress = 0;
            while (fadeProgress < 1)
            {
                mainPipeSource.volume = 0.5f * (1 - fadeProgress);
                treasurePipeSource.volume = 0.5f * fadeProgress;
                fadeProgress += 0.05f;

                yield return new WaitForEndOfFrame();
            }

            treasurePipeSource.volume = 0.5f;
            mainPipeSource.volume = 0;
        }
        else
        {
            mainPipeSource.volume = 0;
            mainPipeSource.clip = nextSong;
            mainPipeSource.Play();

            treasurePipeSource.volume = 0.5f;
            treasurePipeSource.clip = currentSong;

            float fadeProgress = 0;
            while (fadeProgress < 1)
            {
                mainPipeSource.volume = 0.5f * fadeProgress;
                treasurePipeSource.volume = 0.5f * (1 - fadeProgress);
                fadeProgress += 0.05f;

                yield return new WaitForEndOfFrame();
            }

            treasurePipeSource.volume = 0;
            mainPipeSource.volume = 0.5f;
        }
    }
}
