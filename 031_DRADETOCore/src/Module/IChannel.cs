using System.Drawing;
using SelreFen.Application.Core;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// A channel that shows a process value: its name, unit, range, display digits and value.
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// Gets the channel name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the unit of the process value.
        /// </summary>
        Unit Unit { get; }

        /// <summary>
        /// Gets the lower range value.
        /// </summary>
        double LRV { get; }

        /// <summary>
        /// Gets the upper range value.
        /// </summary>
        double URV { get; }

        /// <summary>
        /// Gets the lower alarm limit.
        /// </summary>
        double LowerLimit { get; }

        /// <summary>
        /// Gets the upper alarm limit.
        /// </summary>
        double UpperLimit { get; }

        /// <summary>
        /// Gets the number of display digits.
        /// </summary>
        int Digits { get; }

        /// <summary>
        /// Gets the fewest display digits allowed.
        /// </summary>
        int DigitsLowerLimit { get; }

        /// <summary>
        /// Gets the most display digits allowed.
        /// </summary>
        int DigitsUpperLimit { get; }

        /// <summary>
        /// Gets the number of decimals shown.
        /// </summary>
        int Decimals { get; }

        /// <summary>
        /// Gets the channel image.
        /// </summary>
        Image Image { get; }

        /// <summary>
        /// Gets the process value.
        /// </summary>
        double PV { get; }

        /// <summary>
        /// Gets the process value as shown.
        /// </summary>
        string PVText { get; }

        /// <summary>
        /// Gets the range as shown.
        /// </summary>
        string RangeText { get; }

        /// <summary>
        /// Loads the stored channel settings.
        /// </summary>
        void Load();
    }
}
