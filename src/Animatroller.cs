/// <summary>
/// Animated caption; callers only show and hide it.
/// </summary>
class Animatroller : ExtMonoBeh
{
}
