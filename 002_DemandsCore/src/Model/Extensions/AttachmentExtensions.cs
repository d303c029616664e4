/*
 * File-extension constants, extension groups and checks used to classify attachments and plain
 * extension strings, plus hash comparison, content-type choice and conversion from AttachmentFile
 * to Attachment. Every extension constant includes the leading dot, because Path.GetExtension
 * returns it that way, so "pdf" without the dot never matches.
 */
using System.IO;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
    public static partial class AttachmentExtensions
    {
        public const string Scratch = ".scratch";

        public const string Txt = ".txt";

        public const string Jpg = ".jpg";

        public const string Jpeg = ".jpeg";

        public const string Png = ".png";

        public const string Bmp = ".bmp";

        public const string Tif = ".tif";

        public const string Tiff = ".tiff";

        public const string Doc = ".doc";

        public const string Docx = ".docx";

        public const string Docm = ".docm";

        public const string Rtf = ".rtf";

        public const string Odt = ".odt";

        public const string Xls = ".xls";

        public const string Xlsx = ".xlsx";

        public const string Ods = ".ods";

        public const string Pdf = ".pdf";

        public const string Msg = ".msg";

        public const string Xml = ".xml";
        
        /// <summary>
        /// These groups back the string and IAttachment checks below. The string checks lowercase
        /// their input with the current culture before Contains.
        /// </summary>
        public static readonly string[] ImageExtensions =
        {
            Jpg, Jpeg, Bmp, Png, Tif, Tiff
        };

        public static readonly string[] WordExtensions =
        {
            Doc, Docx, Rtf, Docm, Odt
        };

        public static readonly string[] ExcelExtensions =
        {
            Xls, Xlsx, Ods
        };
        
        public static readonly string[] TextExtensions =
        {
            Txt
        };

        public static readonly string[] XmlExtensions =
        {
            Xml
        };
 
        /// <summary>
        /// A missing or empty hash on either side means not equal, so two attachments with no hash
        /// are never treated as the same file.
        /// </summary>
        public static bool EqualsByHash(this Attachment self, Attachment other)
        {
            if (self.Hash == null || other.Hash == null)
            {
                return false;
            }
            
            if (self.Hash.Length == 0 || other.Hash.Length == 0)
            {
                return false;
            }

            return self.Hash.SequenceEqual(other.Hash);
        }
  
        /// <summary>
        /// Same rule as above, comparing an AttachmentFile's FileHash against an Attachment's Hash.
        /// </summary>
        public static bool EqualsByHash(this AttachmentFile self, Attachment other)
        {
            if (self.FileHash == null || other.Hash == null)
            {
                return false;
            }
            
            if (self.FileHash.Length == 0 || other.Hash.Length == 0)
            {
                return false;
            }

            return self.FileHash.SequenceEqual(other.Hash);
        }
        
        public static bool IsTxt(this IAttachment self)
        {
            return self.HasExtension(Txt);
        }
        
        public static bool IsTxt(this string fileExtension)
        {
            return fileExtension.ToLower() == Txt;
        }
        
        public static bool IsImage(this string fileExtension)
        {
            return ImageExtensions.Contains(fileExtension.ToLower());
        }

        public static bool IsImage(this IAttachment self)
        {
            return ImageExtensions.Any(self.HasExtension);
        }
        
        public static bool IsTiff(this IAttachment self)
        {
            return self.HasExtension(Tif) || self.HasExtension(Tiff);
        }

        /// <summary>
        /// Unlike the ToLower checks, this compares with current-culture case-insensitive Equals.
        /// </summary>
        public static bool IsTiff(this string fileExtension)
        {
            return fileExtension.Equals(Tif, System.StringComparison.CurrentCultureIgnoreCase) || 
                fileExtension.Equals(Tiff, System.StringComparison.CurrentCultureIgnoreCase);
        }
        
        public static bool IsWordDocument(this string fileExtension)
        {
            return WordExtensions.Contains(fileExtension.ToLower());
        }
        
        public static bool IsExcelDocument(this string fileExtension)
        {
            return ExcelExtensions.Contains(fileExtension.ToLower());
        }

        public static bool IsPdfDocument(this IAttachment self)
        {
            return self.HasExtension(Pdf);
        }
             
        public static bool IsPdfDocument(this string fileExtension)
        {
            return fileExtension.ToLower() == Pdf;
        }
        
        public static bool IsEmail(this IAttachment self)
        {
            return self.HasExtension(Msg);
        }
        
        public static bool IsXml(this IAttachment self)
        {
            return self.HasExtension(Xml);
        }

        public static bool IsXml(this string fileExtension)
        {
            return fileExtension.ToLower() == Xml;
        }

        /// <summary>
        /// Compares against the extension of FileName ignoring case ordinally. Example: "scan.TIF"
        /// gives ".TIF", which matches Tif. A name without an extension gives an empty string and
        /// matches nothing.
        /// </summary>
        public static bool HasExtension(this IAttachment self, string extension)
        {
            return extension.Equals(Path.GetExtension(self.FileName), System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Any type other than PDF or Excel falls back to the generic binary type.
        /// </summary>
        public static string GetContentType(this IAttachment self)
        {
            // PDF is tested first. The Excel test uses the whole ExcelExtensions group, so ".xls"
            // and ".ods" also get the spreadsheetml type. A null FileName is replaced by an empty
            // string, which falls through to octet-stream.
            return self.IsPdfDocument()
                       ? "application/pdf"
                       : Path.GetExtension(self.FileName ?? string.Empty).IsExcelDocument()
                           ? "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"
                           : "application/octet-stream";
        }

        /// <summary>
        /// Copies only id, file name, hash and size. Other Attachment members keep their defaults.
        /// </summary>
        public static Attachment ToAttachment(this AttachmentFile attachmentFile)
        {
            return new Attachment
                   {
                       Id = attachmentFile.Id,
                       FileName = attachmentFile.FileName,
                       Hash = attachmentFile.FileHash,
                       FileSize = attachmentFile.FileSize
                   };
        }
    }
}
