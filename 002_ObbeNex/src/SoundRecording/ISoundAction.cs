/*
 * Declares an owner that gives its page and accepts a sound file path or text.
 */
using ObbeNex.Base;
using ObbeNex.Pages;

namespace ObbeNex.SoundRecording
{
    public interface ISoundAction
    {
        PageBaseWithProgress GetMainParent();
        void AddSoundFromFile(CRelPath curFilename);
        void AddText(string currentText);
    }
}
