/*
 * Plays five short button sounds from one SoundPool, loading each raw resource once at
 * construction and keeping the ids that the pool returns for later playback. One shared object can
 * come from Instance, while the public parameterless constructor, which uses the application
 * context, lets Xamarin.Forms' DependencyService create its own; the two paths do not share an
 * object.
 */
using Android.App;
using Android.Content;
using Android.Media;

using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(SolleZa.Droid.Managers.AudioManager))]
namespace SolleZa.Droid.Managers
{
    /// <summary>
    /// The five button sounds, loaded once from Resources/raw into a SoundPool.
    /// </summary>
    public class AudioManager : IAudioManager
    {
        /// <summary>
        /// Set on the first Instance call and returned afterwards, so the context passed to later
        /// calls is ignored.
        /// </summary>
        static AudioManager instance;

        SoundPool soundPool;
        int buttonSound, equalSound, deleteSound, nbbangSound, shareSound;

        public static AudioManager Instance(Context context)
        {
            return instance ?? (instance = new AudioManager(context));
        }

        public AudioManager() : this(Application.Context)
        {
        }

        AudioManager(Context context)
        {
            soundPool = new SoundPool(5, Stream.Music, 0);
            buttonSound = soundPool.Load(context, Resource.Raw.button_click, 1);
            equalSound = soundPool.Load(context, Resource.Raw.button_equal, 1);
            deleteSound = soundPool.Load(context, Resource.Raw.button_delete, 1);
            nbbangSound = soundPool.Load(context, Resource.Raw.button_nbbang, 1);
            shareSound = soundPool.Load(context, Resource.Raw.button_share, 1);
        }

        void Play(int soundId)
        {
            // Plays at full volume on both channels, with priority 1, no loop and normal rate.
            soundPool.Play(soundId, 1f, 1f, 1, 0, 1f);
        }

        public void PlayButtonSound() { Play(buttonSound); }

        public void PlayEqualButtonSound() { Play(equalSound); }

        public void PlayDeleteButtonSound() { Play(deleteSound); }

        public void PlayNBBangButtonSound() { Play(nbbangSound); }

        public void PlayShareButtonSound() { Play(shareSound); }
    }
}
