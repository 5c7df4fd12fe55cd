/*
 * The program's own enums, with the members their callers and XAML name. SavePathType's values
 * match the strings "0" (Custom) and "1" (Default) that AudioProcessViewModelBase stores.
 */
namespace TorlaVex.AudioClips.Enums
{
    public enum AudioToolType
    {
        None,
        AudioClip,
        AudioFormatConversion,
        AudioMerge,
        AudioSegmentation,
        AudioCompression,
        AudioSpeedChange,
        AudioModulation,
        VolumeAdjusting,
        FadeInAndFadeOut,
        AudioNoiseReduction,
        MuteRemoval,
        AudioExtraction,
        ExtractBGM,
        ExtractingHumanVoices,
        RemoveVocals,
        AddBackgroundMusic,
        AddMusic,
        AddCover,
    }

    public enum SavePathType { Custom = 0, Default = 1 }

    public enum TaskState { None, Loaded, Executing, ExecuteSucceed, ExecuteFailed }

    public enum ProgressStep { Doing, Completed, Error }

    public enum PitchShiftType { Up, Down }

    public enum InsertAudioType { Audio, Silence }

    public enum FadeType { FadeIn, FadeOut }

    public enum AddFileBehaviorType { ClickTabItem, ClickAddButton }
}
