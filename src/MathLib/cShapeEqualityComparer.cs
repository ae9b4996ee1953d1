using cConstants = MathLib.MathGlobals.cConstants;

namespace MathLib
{
    /// <summary>
    /// Criteria for comparing shapes for equality.
    /// </summary>
    public class cShapeEqualityComparer : System.Collections.Generic.IEqualityComparer<cShape>
    {
        /// <summary>
        /// Determine if two shapes are equal
        /// </summary>
        /// <param name="sh1"></param>
        /// <param name="sh2"></param>
        /// <returns></returns>
        public bool Equals(cShape sh1, cShape sh2)
        {
            return sh1.IsEqual(sh2);
        }

        /// <summary>
        /// Generate a hash for shapes
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(cShape obj)
        {
            int HashShapeType = obj.iShape_type;
            // Coordinates are rounded to cConstants.DG decimals so that nearly equal values tend
            // to hash alike.
            double dStartX = obj.pS.IsNull() ? 0 : System.Math.Round(obj.pS.dX, cConstants.DG);
            double dStartY = obj.pS.IsNull() ? 0 : System.Math.Round(obj.pS.dY, cConstants.DG);
            double dEndX = obj.pE.IsNull() ? 0 : System.Math.Round(obj.pE.dX, cConstants.DG);
            double dEndY = obj.pE.IsNull() ? 0 : System.Math.Round(obj.pE.dY, cConstants.DG);
            // NaN counts as 0 here, so a shape without a radius, azimuth or length still gets a
            // stable hash.
            double dRad = double.IsNaN(obj.dR) ? 0 : System.Math.Round(obj.dR, cConstants.DG);
            double dAzimStart = double.IsNaN(obj.oAzS.dValue) ? 0 : System.Math.Round(obj.oAzS.dValue, cConstants.DG);
            double dLen = double.IsNaN(obj.dLen) ? 0 : System.Math.Round(obj.dLen, cConstants.DG);

            // Summing loses order, so swapped coordinates collide; that only costs speed, since
            // Equals still decides.
            return (HashShapeType + dStartX + dStartY + dEndX + dEndY + dRad + dAzimStart + dLen).GetHashCode();
        }
    }
}
