/// <summary>
/// Only the telescope's duration, which Program and the tests run as seconds of frames to wait it
/// out.
/// </summary>
public class Telescope
{
    static public int iContinueTime = 5;    //望远镜持续秒数
}
