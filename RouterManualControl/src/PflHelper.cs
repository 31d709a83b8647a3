using MatrixTypes;

namespace RouterManualControl
{
    /// <summary>
    /// Prelisten on the active matrix: which source the PFL output carries, and switching it.
    /// </summary>
    public static class PflHelper
    {
        /// <summary>
        /// Routes the source to the PFL destination; an empty source switches prelisten off.
        /// </summary>
        public static void SetPfl(IMatrixControl matrix, MatrixPin dstPin, MatrixPin srcPin)
        {
            if (matrix == null || dstPin == null || string.IsNullOrEmpty(dstPin.Id))
                return;

            matrix.PflManager.TrySaveItem(new PflItem { DstPin = dstPin, SrcPin = srcPin ?? new MatrixPin() });
        }

        /// <summary>
        /// Switches off every prelisten the matrix reports.
        /// </summary>
        public static void ResetActivePfl(IMatrixControl matrix)
        {
            if (matrix == null)
                return;

            foreach (ICustomItem item in matrix.PflManager.Items.Collections())
            {
                IPflItem pfl = item as IPflItem;
                if (pfl != null && pfl.SrcPin != null && !string.IsNullOrEmpty(pfl.SrcPin.Id))
                    SetPfl(matrix, pfl.DstPin, new MatrixPin());
            }
        }

        /// <summary>
        /// True when the matrix reports the pin as the source of a prelisten.
        /// </summary>
        public static bool IsActivePfl(IMatrixControl matrix, MatrixPin pin)
        {
            if (matrix == null || pin == null || string.IsNullOrEmpty(pin.Id))
                return false;

            return matrix.PflManager.Exists(item =>
            {
                IPflItem pfl = item as IPflItem;
                return pfl != null && !pfl.Deleted && pfl.SrcPin != null && pfl.SrcPin.Id == pin.Id;
            });
        }
    }
}
