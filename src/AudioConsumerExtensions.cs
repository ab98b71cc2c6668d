/*
 * Extension methods on IAudioConsumer for music and sound effects. Each call fetches the
 * AudioPlayer from the consumer's data bag, and no state is kept here. Play routes a playlist by
 * category: BGM uses seamless-loop mode and sound effects play concurrently. PlayExclusive first
 * stops the playlist's category, then goes through the same routing.
 */
using WelneLio.Audio;
using WelneLio.UI.Controls;
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

internal static class AudioConsumerExtensions
{
    public static IPlayList GetCurrentBgm(this IAudioConsumer consumer)
    {
        var audioPlayer = consumer.GetDataBagValue<AudioPlayer>();
        // Takes the first sequencer whose playlist is in the BGM category. If no BGM is playing
        // this is null, and the ?. on the return turns that into a null result.
        var audioSequencer = audioPlayer.AudioSequencers
            .FirstOrDefault(x => x.PlayList.Category == AudioCategories.Bgm);
        return audioSequencer?.PlayList;
    }

    public static AudioSequencer Play(this IAudioConsumer consumer, IPlayList playList)
    {
        // A null playlist returns null before the player is looked up.
        if (playList == null) { return null; }

        if (playList.Category == AudioCategories.Bgm)
        {
            return PlayAsBgm(consumer, playList);
        }

        if (playList.Category == AudioCategories.SoundEffect)
        {
            return PlayAsSoundEffect(consumer, playList);
        }

        // Any category other than BGM or sound effect is logged as an error and plays nothing.
        Debug.LogError("未対応のオーディオ カテゴリー");
        return null;
    }

    public static AudioSequencer PlayExclusive(this IAudioConsumer consumer, IPlayList playList)
    {
        var audioPlayer = consumer.GetDataBagValue<AudioPlayer>();
        // Callers must pass a non-null playlist, because its Category is read here, before Play's
        // null check. Stopping the category first leaves only the new playlist playing in it.
        audioPlayer.Stop(playList.Category);
        return consumer.Play(playList);
    }

    public static Task FadeOut(this IAudioConsumer consumer, AudioCategory category, TimeSpan? fadeDuration = null)
    {
        var audioPlayer = consumer.GetDataBagValue<AudioPlayer>();
        // A null duration falls back to 0.8 seconds.
        return audioPlayer.FadeOut(category, fadeDuration ?? TimeSpan.FromSeconds(0.8));
    }

    public static void StopAll(this IAudioConsumer consumer)
    {
        var audioPlayer = consumer.GetDataBagValue<AudioPlayer>();
        audioPlayer.StopAll();
    }

    public static void Stop(this IAudioConsumer consumer, AudioCategory category)
    {
        var audioPlayer = consumer.GetDataBagValue<AudioPlayer>();
        audioPlayer.Stop(category);
    }

    private static AudioSequencer PlayAsBgm(IAudioConsumer consumer, IPlayList bgm)
    {
        var audioPlayer = consumer.GetDataBagValue<AudioPlayer>();
        return audioPlayer.Play(bgm, EnsembleMode.SeamlessLoop);
    }

    private static AudioSequencer PlayAsSoundEffect(IAudioConsumer consumer, IPlayList se)
    {
        var audioPlayer = consumer.GetDataBagValue<AudioPlayer>();
        return audioPlayer.Play(se, EnsembleMode.Concurrent);
    }
}
