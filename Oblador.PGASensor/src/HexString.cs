/*
 * Renders a stream as a hex dump of 16-bit words. It rewinds to the start, prints eight words per
 * line, and prefixes each line with the hex index of its first word, so the second line begins
 * "0008: ".
 */
using System.Text;
using System.IO;

namespace Oblador.PGASensor {
    public class HexString {
        public Stream Data { get; set; }

        public HexString(Stream stream) {
            Data = stream;
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            if(Data != null) {
                BinaryReader br = new BinaryReader(Data);
                Data.Position = 0;
                int i = 0;
                while (Data.Position != Data.Length) {
                    if (i % 8 == 0) {
                        sb.Append(i.ToString("X4") + ": ");
                    }
                    sb.AppendFormat("{0:X4} ", br.ReadUInt16());
                    if (++i % 8 == 0) sb.AppendLine();
                }
            }            
            return sb.ToString();
        }
    }
}
