/// <summary>
/// Scenery set a SceneObject belongs to; the styles are chosen in the inspector.
/// </summary>
public enum SceneStyle
{
}
