namespace DRADETO.Diagnosis
{
    /// <summary>
    /// One notification of the self-test: a fault as the notification list shows it.
    /// </summary>
    public interface IDiagnosisItem
    {
        /// <summary>Severity, which picks the icon.</summary>
        LogLevel Level { get; }

        /// <summary>Name of the item (the fault code).</summary>
        string Name { get; }

        /// <summary>Value text (when the fault was raised).</summary>
        string ValueText { get; }

        /// <summary>Description (the fault message).</summary>
        string Description { get; }
    }
}
