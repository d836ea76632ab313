/*
 * Names four checksum kinds: registers, temperature points, log with number, user data.
 */
namespace Oblador.PGASensor
{
    public enum ChecksumType
    {
        Registers,
        TempPoints,
        LogAndTpNum,
        UserData
    }
}
