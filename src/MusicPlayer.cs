/*
 * Plays a list of clips through a shared AudioSource. Initialize shuffles the clips once into
 * trackList. PlayNext advances the index with wrap-around, plays that clip and restarts a watcher
 * coroutine, which starts the next clip when the current one nears its end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains tracklist which plays in random order in every cycle.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    public AudioClip[] tracks;

    AudioSource source;
    List<AudioClip> trackList;
    int currentTrackIndex;

    public void Initialize(AudioSource _source)
    {
        source = _source;
        currentTrackIndex = 0;
        CreateTrackList();
    }

    void CreateTrackList()
    {
        if(trackList == null)
        {
            trackList = new List<AudioClip>();
        }

        trackList.Clear();

        var tempTackList = new List<AudioClip>();
        tempTackList.AddRange(tracks);

        // Draws without replacement: each pass removes the chosen clip from the copy, so every
        // entry of tracks appears exactly once.
        for (int i = 0; i < tracks.Length; i++)
        {
            var track = GetRandomTrackFromList(tempTackList);
            trackList.Add(track);
            tempTackList.Remove(track);
        }
    }

    AudioClip GetRandomTrackFromList(List<AudioClip> list)
    {
        int index = Random.Range(0, list.Count);
        return list[index];
    }

    public void PlayNext()
    {
        // The index is incremented before playing, so after Initialize the first clip is
        // trackList[1]. With three clips the order is 1, 2, 0, 1 and so on.
        currentTrackIndex = NextClampedIndex(currentTrackIndex);
        source.clip = trackList[currentTrackIndex];
        source.Play();
        StartObservePlayer();
    }

    int NextClampedIndex(int index)
    {
        index++;
        if (index >= trackList.Count)
        {
            index = 0;
        }
        return index;
    }

    void StartObservePlayer()
    {
        StopCoroutine("ObservePlayer");
        StartCoroutine("ObservePlayer");
    }

    IEnumerator ObservePlayer()
    {
        var timer = new WaitForSeconds(0.2f);
        while (true)
        {
            yield return timer;
            if (IsSongEnds())
            {
                PlayNext();
            }
        }
    }

    bool IsSongEnds()
    {
        var songLenght = trackList[currentTrackIndex].length;
        var currentTime = source.time;
        // Checked every 0.2 seconds, which is shorter than the 0.3 second margin, so a check lands
        // before the clip runs out.
        return songLenght - currentTime < 0.3f;
    }
}
