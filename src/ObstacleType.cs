/// <summary>
/// Four obstacle kinds, where Fixed is zero and so the default.
/// </summary>
public enum ObstacleType {
    Fixed,
    Soft,
    Hard,
    Spider
}
