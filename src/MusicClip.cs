/// <summary>
/// Numbers music clips from zero, so NUM_MUSIC_CLIPS equals their count, two.
/// </summary>
public enum MusicClip
{
    MENU = 0,
    GAMEPLAY1,
    NUM_MUSIC_CLIPS
}
