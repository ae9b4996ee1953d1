using System;
using System.Linq;
using System.Collections.Generic;
using cConstants = MathLib.MathGlobals.cConstants;

namespace MathLib
{
    /// <summary>
    /// Criteria for comparing shapes for equality in forwards or reverse of direction.
    /// </summary>
    public class cShapeEqualityorReversionComparer : System.Collections.Generic.IEqualityComparer<cShape>
    {
        /// <summary>
        /// Determine if they are equal in forwards or reverse of direction
        /// </summary>
        /// <param name="sh1"></param>
        /// <param name="sh2"></param>
        /// <returns></returns>
        public bool Equals(cShape sh1, cShape sh2)
        {
            bool bEqual = false;
            // The clone is reversed rather than sh2, so the caller's shape keeps its direction.
            cShape shp_loc = sh2.Clone();
            shp_loc.Reverse();
                
            if (sh1.IsEqual(sh2) || sh1.IsEqual(shp_loc))
                bEqual = true;

            return bEqual;
        }

        /// <summary>
        /// Generate a hash values for shapes
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(cShape obj)
        {
            // Radius, azimuth and length are left out because reversing a shape may change them
            // while Equals still matches it.
            int HashShapeType = obj.iShape_type;
            double dStartX = obj.pS.IsNull() ? 0 : System.Math.Round(obj.pS.dX, cConstants.DG);
            double dStartY = obj.pS.IsNull() ? 0 : System.Math.Round(obj.pS.dY, cConstants.DG);
            double dEndX = obj.pE.IsNull() ? 0 : System.Math.Round(obj.pE.dX, cConstants.DG);
            double dEndY = obj.pE.IsNull() ? 0 : System.Math.Round(obj.pE.dY, cConstants.DG);

            // Start and end are summed in pairs, so a reversed shape gives the very same total and
            // lands in the same bucket as its forward form, as Equals requires.
            return (HashShapeType + (dStartX + dEndX) + (dStartY + dEndY)).GetHashCode();
        }
    }
}
