/*
 * Interface that plays a sound for button presses, one method per button kind.
 */
namespace SolleZa.Interfaces
{
    public interface IAudioManager
    {
        void PlayButtonSound();

        void PlayEqualButtonSound();

        void PlayDeleteButtonSound();

        void PlayNBBangButtonSound();

        void PlayShareButtonSound();
    }
}
