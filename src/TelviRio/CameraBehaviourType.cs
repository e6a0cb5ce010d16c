namespace TelviRio
{
    /// <summary>
    /// The behaviours TelviRio.CameraSystem can follow its target with.
    /// </summary>
    public enum CameraBehaviourType { FirstPerson, ThirdPerson, Sidescroll, Isometric };
}
