namespace Assets.Game.Scripts.Map
{
    /// <summary>
    /// 摄像机模式: None leaves the camera where it is.
    /// </summary>
    public enum CameraActiveMode
    {
        None,
        RotateAround,
        FollowPlayer,
        CloseObservation,
    }
}
