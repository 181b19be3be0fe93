/*
 * Holds the scene's sound sources so other code can fetch and play them, and runs a background
 * music loop. Most properties return their source unchanged. HeroWave picks a random clip on each
 * read, and GemGathered picks a random source on each read. Start applies the master volume from
 * Settings and, if playAtStart is set, starts the loop. The loop plays a clip from musics, waits
 * out its length, then picks the next clip for as long as playing stays true. StopMusic clears
 * that flag and stops the source.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour
{
    public AudioSource buttonClick;
    public AudioSource buttonHover;
    public AudioSource cash;
    public AudioSource deny;
    public AudioSource showBoard;
    public AudioSource fire;
    public AudioSource heroWave;
    /// <summary>
    /// HeroWave draws from this array on every read, so it needs at least one clip; indexing an
    /// empty array throws.
    /// </summary>
    public AudioClip[] heroWaveClips;
    public AudioSource food;
    public AudioSource questDone;
    public AudioSource[] gemGathered;
    public AudioSource dayFinishes;
    public AudioSource nightFall;
    public AudioSource sunrise;
    public AudioSource lightning;
    public AudioSource productSold;
    public AudioSource gemInserted;
    public AudioSource gemBack;
    public AudioSource essenceTaken;
    public AudioSource dugh;
    public AudioSource yess;
    public AudioSource wohooo;
    public AudioSource burp;
    public AudioSource music;
    public AudioSource musicParty;
    public AudioClip[] musics;
    public bool randomMusicOrder;
    public bool playAtStart = true;
    private bool playing = false;
    /// <summary>
    /// Starts at -1 so that the first sequential pick in GetNextMusicIndex is index 0.
    /// </summary>
    private int actualMusicIndex = -1;

    public AudioSource ButtonClick
    {
        get { return buttonClick; }
    }
    public AudioSource ButtonHover
    {
        get { return buttonHover; }
    }
    public AudioSource Cash
    {
        get { return cash; }
    }
    public AudioSource Deny
    {
        get { return deny; }
    }
    public AudioSource ShowBoard
    {
        get { return showBoard; }
    }
    public AudioSource Fire
    {
        get { return fire; }
    }
    public AudioSource HeroWave
    {
        get 
        {
            // Each read reassigns the clip, so two reads can return different clips. The integer
            // Random.Range excludes its max, so any index from 0 to Length-1 can come up.
            heroWave.clip = heroWaveClips[Random.Range(0, heroWaveClips.Length)];
            return heroWave;
        }
    }
    public AudioSource Food
    {
        get { return food; }
    }
    public AudioSource QuestDone
    {
        get { return questDone; }
    }
    public AudioSource GemGathered
    {
        get 
        {
            int index = Random.Range(0, gemGathered.Length);
            return gemGathered[index];
        }
    }
    public AudioSource DayFinishes
    {
        get { return dayFinishes; }
    }
    public AudioSource NightFall
    {
        get { return nightFall; }
    }
    public AudioSource Sunrise
    {
        get { return sunrise; }
    }
    public AudioSource Lihgtning
    {
        get { return lightning; }
    }
    public AudioSource ProductSold
    {
        get { return productSold; }
    }
    public AudioSource GemInserted
    {
        get { return gemInserted; }
    }
    public AudioSource GemBack
    {
        get { return gemBack; }
    }
    public AudioSource EssenceTaken
    {
        get { return essenceTaken; }
    }
    public AudioSource Dugh
    {
        get { return dugh; }
    }
    public AudioSource Yess
    {
        get { return yess; }
    }
    public AudioSource Wohooo
    {
        get { return wohooo; }
    }
    public AudioSource Burp
    {
        get { return burp; }
    }
    public AudioSource Music
    {
        get { return music; }
    }
    public AudioSource MusicParty
    {
        get { return musicParty; }
    }

    void Start()
    {
        AudioListener.volume = Settings.Instance.MasterVolume;
        if (playAtStart)
        {
            StartPlayingMusic();
        }
    }

    public void StartPlayingMusic()
    {
        playing = true;
        // A loop still waiting out its clip would run on beside the new one.
        StopAllCoroutines();
        StartCoroutine(StartPlayingMusicCoroutine());
    }

    private IEnumerator StartPlayingMusicCoroutine()
    {
        while (playing)
        {
            Music.PlayClip(musics[GetNextMusicIndex()]);
            // The next clip starts as soon as this one's length has passed. After StopMusic the
            // loop wakes once more, sees playing is false and ends.
            yield return new WaitForSeconds(Music.clip.length);
        }
    }

    public void StopMusic()
    {
        playing = false;
        Music.Stop();
    }



    private int GetNextMusicIndex()
    {
        if (randomMusicOrder)
        {
            // Random order can repeat the same clip twice in a row, and it leaves actualMusicIndex
            // untouched.
            return Random.Range(0, musics.Length);
        }
        else
        {
            // With 3 clips the sequence runs -1 to 0, 1, 2, then 3 wraps back to 0.
            int nextIndex = actualMusicIndex + 1;
            if (nextIndex >= musics.Length)
            {
                nextIndex = 0;
            }
            actualMusicIndex = nextIndex;
            return nextIndex;
        }
    }

}
