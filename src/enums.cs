/*
 * Enumerations used by the scripts; EnemyType routes wave counts to the matching spawns, and Type
 * picks a Button's click action.
 */
using System;

[Serializable]
public enum ButtonType
{
	Resume,
	Quit,
	Fullscreen,
}

[Serializable]
public enum DigState
{
	Up,
	Down,
	Idle,
	Underground,
}

[Serializable]
public enum EnemyType
{
	Spider,
	Bomb,
	Snake,
	EliteSpider,
	EliteBomb,
	EliteSnake,
}

[Serializable]
public enum Type
{
	NextWave,
	Quit,
	Buy,
}

[Serializable]
public enum state
{
	ChargingUp,
	ChargingDown,
	Firing,
	Idle,
}
