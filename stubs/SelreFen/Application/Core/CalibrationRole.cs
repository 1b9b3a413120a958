// Replacement of the maker's framework SelreFen.Application.Core: CalibrationRole, who calibrates
// and so which calibration data set a read or write addresses. The program names the same role in
// several spellings; those share one value (the factory names all address the factory set, which
// the controller commands pick by comparing with Measure).
namespace SelreFen.Application.Core
{
    /// <summary>
    /// Calibration role.
    /// </summary>
    public enum CalibrationRole
    {
        None = -1,

        /// <summary>The user's (customer's, field) calibration.</summary>
        User = 0,
        USER = User,
        Customer = User,
        CustomerCalibration = User,
        Field = User,

        /// <summary>The factory (manufacturer's) calibration.</summary>
        Measure = 1,
        Factory = Measure,
        factory = Measure,
        FACTORY = Measure,
        FactoryCalibration = Measure,
        Manufactor = Measure,
        Manufactory = Measure,
        Manufacturing = Measure,
        /// <summary>The factory set as the main screen's start check reads and restores it.</summary>
        Service = Measure,

        /// <summary>Calibration by the service.</summary>
        CalService = 2,
        service = CalService,

        MT = 3,
        MTE = 4,
        Dry = 5,
        OEM = 6,
        Engineer = 7,
        Technician = 8,
        Administrator = 9,
        Marketer = 10,
        Laboratory = 11,
        Acquirer = 12,
        /// <summary>Calibration with an external reference.</summary>
        External = 13,
        /// <summary>Calibration of the controller itself.</summary>
        ControllerCalibration = 14,
        OperatingMode = 15
    }
}
