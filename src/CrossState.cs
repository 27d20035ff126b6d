/// <summary>
/// 准星状态: Normal draws the crosshair white, Target (aiming at an enemy) draws it red.
/// Normal is the zero value, the state a new crosshair starts in with its white sprites.
/// </summary>
public enum CrossState
{
    Normal,
    Target
}
