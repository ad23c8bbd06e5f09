/*
 * Declares a vector by three settable doubles; Vector3D implements it and can copy from any
 * instance.
 */
namespace Dravidor.Business.Geometry
{
    public interface IVector3d
    {
        double X
        {
            get;
            set;
        }
        double Y
        {
            get;
            set;
        }
        double Z
        {
            get;
            set;
        }
    }
}
