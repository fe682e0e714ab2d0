// Stand-in for the app's backend: medical records, timeline, hospital files sync (store).
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Server
{
    /// <summary>One timeline record. UserId is set for records the user added; PatientID for a hospital file's records (shown once the file is linked).</summary>
    public class MrRecord
    {
        public long TableID { get; set; }
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string? UserId { get; set; }
        public long? PatientID { get; set; }
        public int? VisitId { get; set; }
        /// <summary>A CategoriesEnum name: Lab, Rad, Procedure, Operation, Medication, Diagnose, Allergy, VitalSign, BMI.</summary>
        public string Category { get; set; } = "";
        public string? TitleEn { get; set; }
        public string? TitleAr { get; set; }
        public DateTime Date { get; set; }
        public DateTime CreationDate { get; set; }
        public bool Active { get; set; }
        public bool Chronic { get; set; }
        public bool IsManualAdd { get; set; }
        public string? HospitalNameEn { get; set; }
        public string? HospitalNameAr { get; set; }
        public string? DoctorNameEn { get; set; }
        public string? DoctorNameAr { get; set; }
        /// <summary>The category's own fields, named as the app's card / details models name them.</summary>
        public JsonObject Card { get; set; } = new();
        public List<MrAttachment> Attachments { get; set; } = new();
    }

    /// <summary>AttachmentDTOModel: Path is relative (the app prefixes files/records/images/ or files/records/documents/).</summary>
    public class MrAttachment
    {
        public string? ID { get; set; }
        public string? Path { get; set; }
        public string? OriginalFileName { get; set; }
        public int Category { get; set; }
        public long CategoryID { get; set; }
        public string? FileType { get; set; }
    }

    public class MrVisit
    {
        public int id { get; set; }
        public long PatientID { get; set; }
        public DateTime visitDate { get; set; }
        public int providerVisitID { get; set; }
        public string? visitTypeNameEn { get; set; }
        public string? visitTypeNameAr { get; set; }
        public string? physicianNameEn { get; set; }
        public string? physicianNameAr { get; set; }
        public string? hospitalNameEn { get; set; }
        public string? hospitalNameAr { get; set; }
        public string? chiefComplaint { get; set; }
    }

    /// <summary>A patient file held by a hospital (PatientHospitalFileDTO), linked to a user by a sync.</summary>
    public class SyncFile
    {
        public long patientID { get; set; }
        public string? patientCode { get; set; }
        public int sourceID { get; set; }
        public int BU_ID { get; set; }
        public string? patientMobile { get; set; }
        public string? patientNameAr { get; set; }
        public string? patientNameEn { get; set; }
        public string? UserId { get; set; }
        public DateTime? LinkedAt { get; set; }
    }

    public partial class Store
    {
        /// <summary>A user may link at most this many hospital files; one more answers SyncResult.TimelineIsFull.</summary>
        public const int MrMaxLinkedFiles = 5;
        public static readonly string[] MrCategories = { "", "Lab", "Rad", "Procedure", "Operation", "Medication", "Diagnose", "DiagnoseICD", "Allergy", "VitalSign", "BMI" };

        List<MrRecord>? _mrRecords;
        List<MrVisit>? _mrVisits;
        List<SyncFile>? _syncFiles;
        public List<MrRecord> MrRecords => _mrRecords ??= Seed["TimelineRecords"]?.Deserialize<List<MrRecord>>(Json) ?? new();
        public List<MrVisit> MrVisits => _mrVisits ??= Seed["TimelineVisits"]?.Deserialize<List<MrVisit>>(Json) ?? new();
        public List<SyncFile> SyncFiles => _syncFiles ??= Seed["SyncHospitalFiles"]?.Deserialize<List<SyncFile>>(Json) ?? new();
        public JsonArray SyncEntities => Seed["SyncEntities"]?.AsArray() ?? new();
        /// <summary>Uploaded record files and generated lab reports by name (the names that follow files/records/images/ or files/records/documents/).</summary>
        public Dictionary<string, byte[]> RecordFiles { get; } = new();
        /// <summary>The last OTP sent per mobile (without leading zeros).</summary>
        Dictionary<string, string> SyncOtps { get; } = new();

        /// <summary>A mobile number compared without its leading zeros.</summary>
        public static string SyncKey(string? mobile) => Key(mobile);

        public long MrNextTableId() => MrRecords.Select(x => x.TableID).DefaultIfEmpty(1000).Max() + 1;

        /// <summary>The records in a user's timeline: the user's own and those of the hospital files linked to the user.</summary>
        public IEnumerable<MrRecord> MrOf(string? userId)
        {
            var files = SyncFiles.Where(f => f.UserId == userId && userId != null).Select(f => f.patientID).ToHashSet();
            return MrRecords.Where(x => (x.UserId != null && x.UserId == userId) || (x.PatientID != null && files.Contains(x.PatientID.Value)));
        }

        public IEnumerable<MrVisit> MrVisitsOf(string? userId)
        {
            var files = SyncFiles.Where(f => f.UserId == userId && userId != null).Select(f => f.patientID).ToHashSet();
            return MrVisits.Where(v => files.Contains(v.PatientID));
        }

        public SyncFile? MrFileOf(MrRecord x) => x.PatientID == null ? null : SyncFiles.FirstOrDefault(f => f.patientID == x.PatientID);

        /// <summary>The file stored under a name (for a route serving files/records/...).</summary>
        public byte[]? RecordFile(string name)
        {
            lock (this) return RecordFiles.TryGetValue(name, out var b) ? b : null;
        }

        /// <summary>Issues a 4-digit OTP for a mobile and "sends" it by printing it.</summary>
        public string SyncIssueOtp(string? mobile)
        {
            var code = Random.Shared.Next(1000, 10000).ToString();
            SyncOtps[Key(mobile)] = code;
            Log.WriteLine($"SMS to {mobile}: your verification code is {code}");
            Log.Flush();
            return code;
        }

        public bool SyncCheckOtp(string? mobile, string? code) => SyncOtps.TryGetValue(Key(mobile), out var c) && c == code;

        /// <summary>The last OTP sent to a mobile number (for tests).</summary>
        public string? LastOtp(string mobile)
        {
            lock (this) return SyncOtps.TryGetValue(Key(mobile), out var c) ? c : null;
        }

        /// <summary>The parts of a multipart body: (part name, file name or null, content).</summary>
        public static List<(string Name, string? FileName, byte[] Data)> MultipartParts(Req r)
        {
            var parts = new List<(string, string?, byte[])>();
            var boundary = Regex.Match(r.Http.Request.ContentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            if (boundary.Length == 0) return parts;
            // Latin-1 keeps every byte, so files survive the split and text parts are decoded by their readers.
            foreach (var chunk in Encoding.Latin1.GetString(r.Raw).Split("--" + boundary).Skip(1))
            {
                var i = chunk.IndexOf("\r\n\r\n");
                if (i < 0) continue;
                var head = chunk[..i];
                var body = chunk[(i + 4)..];
                if (body.EndsWith("\r\n")) body = body[..^2];
                var file = Regex.Match(head, "filename=\"?([^\";\r\n]*)");
                parts.Add((Regex.Match(head, "\\bname=\"?([^\";\r\n]+)").Groups[1].Value, file.Success ? file.Groups[1].Value : null, Encoding.Latin1.GetBytes(body)));
            }
            return parts;
        }

        /// <summary>Stores the uploaded file parts ("files" = images, "documents" = PDFs) as a record's attachments.</summary>
        public List<MrAttachment> MrSaveAttachments(List<(string Name, string? FileName, byte[] Data)> parts, int category, long tableId)
        {
            var list = new List<MrAttachment>();
            foreach (var p in parts.Where(p => p.FileName != null))
            {
                var id = Guid.NewGuid().ToString("N");
                var name = $"{id}^{p.FileName}";
                RecordFiles[name] = p.Data;
                list.Add(new MrAttachment { ID = id, Path = name, OriginalFileName = name, Category = category, CategoryID = tableId, FileType = p.Name.Equals("documents", StringComparison.OrdinalIgnoreCase) ? "Pdf" : "Image" });
            }
            return list;
        }

        /// <summary>A one-page PDF listing a lab record's results.</summary>
        public static byte[] MrLabPdf(MrRecord lab)
        {
            var lines = new List<string> { $"{lab.TitleEn} - {lab.Date:dd/MM/yyyy} - {lab.HospitalNameEn}" };
            if (lab.Card["labTable"]?.GetValue<string>() is string t && JsonNode.Parse(t) is JsonArray rows)
                lines.AddRange(rows.Select(x => $"{x?["enName"]}: {x?["result"]} {x?["unit"]} ({x?["min"]}-{x?["max"]}) {x?["normality"]}"));
            var text = string.Join(" T* ", lines.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj"));
            var content = $"BT /F1 11 Tf 14 TL 50 780 Td {text} ET";
            var objs = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                $"<< /Length {content.Length} >>\nstream\n{content}\nendstream", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objs.Length; i++) { offsets.Add(pdf.Length); pdf.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n"); }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objs.Length + 1}\n0000000000 65535 f \n");
            foreach (var o in offsets) pdf.Append($"{o:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objs.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }
    }
}
