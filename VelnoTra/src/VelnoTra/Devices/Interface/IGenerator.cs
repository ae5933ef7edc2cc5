/*
 * Describes a controllable signal generator: frequency, amplitude, offset, output, modulation and
 * display settings, a reset, a level specification, and a connect call that takes a connection
 * string and reports success.
 */
using VelnoTra.Devices.Shared;

namespace VelnoTra.Devices.Interface
{
    public interface IGenerator
    {
        double Frequency { get; set; }
        double Amplitude { get; set; }
        bool Output { get; set; }
        bool Modulation { get; set; }
        double Offset { get; set; }
        bool Display { get; set; }
        string Identification { get; }

        void Reset();

        Specification<double> LevelSpecification { get; }
        bool Connected { get; }

        bool Connect(string connectionString);
    }
}
