/*
 * Declares a point by three read-write double coordinates: X, Y and Z.
 */
namespace Dravidor.Business.Geometry
{
    public interface IPoint3d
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
