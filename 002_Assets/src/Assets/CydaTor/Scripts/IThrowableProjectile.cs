/// <summary>
/// A contract for projectiles that exposes a read-write float throw angle and a read-write float
/// throw magnitude.
/// </summary>
public interface IThrowableProjectile
{
    float ThrowAngle { get ; set ; }
    float ThrowMagnitude { get ; set ; }
}
