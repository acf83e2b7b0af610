// Stands in for the company's back end: the PDF files of its documents host, made from the records.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ApiServer
{
    /// <summary>A one-page PDF of text lines in Helvetica.</summary>
    public static class Pdf
    {
        public static byte[] Make(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 11 Tf 56 790 Td 16 TL\n");
            foreach (var line in lines)
            {
                text.Append('(').Append(Escape(line)).Append(") Tj T*\n");
            }
            text.Append("ET");
            var content = text.ToString();

            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {content.Length} >>\nstream\n{content}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        static string Escape(string line)
        {
            var ascii = new string((line ?? string.Empty).Select(ch => ch < 32 || ch > 126 ? '?' : ch).ToArray());
            return ascii.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}
