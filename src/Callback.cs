/// <summary>
/// A parameterless notification handed to an operation that finishes later: a camera move
/// (CameraController), a purchase result (WeaponUtils.BuyWeapon) and similar.
/// </summary>
public delegate void Callback();
