/// <summary>
/// MixerChannelManager's channels, by the numbers MenuOptions passes.
/// </summary>
public enum POOLS
{
	MASTER = 0,
	MUSIC = 1,
	UI = 2,
	TARGET = 3,
	SFX = 4,
	ENGINE = 5,
}
