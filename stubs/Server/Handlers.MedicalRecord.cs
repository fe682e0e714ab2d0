// Stand-in for the app's backend: medical records, timeline, hospital files sync (endpoints.md §6, §16).
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public static partial class Program
    {
        static object MrNew(object? data, bool ok = true) => new { IsSuccess = ok, Data = data, UserErrorMessage = ok ? null : "Not found" };
        static long MrLong(string? v) => long.TryParse(v, out var n) ? n : 0;
        /// <summary>A date as the phone wrote it (its own clock time; any offset is dropped).</summary>
        static DateTime? MrDate(string? v) => DateTimeOffset.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.DateTime : null;
        static string? MrD(DateTime? d) => d?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        static string MrMonth(int m) => CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(m);

        /// <summary>A timeline item (MedicalHistoryModel).</summary>
        static object MrHistory(Store s, MrRecord x)
        {
            var f = s.MrFileOf(x);
            return new
            {
                id = x.Id, tableID = x.TableID, titleEn = x.TitleEn, titleAr = x.TitleAr, month = MrMonth(x.Date.Month), monthInNumbers = x.Date.Month, year = x.Date.Year,
                active = x.Active, chronic = x.Chronic, creationDate = x.CreationDate, updatedDate = x.CreationDate, category = x.Category, isManualAdd = x.IsManualAdd,
                hasImageAttachment = x.Attachments.Any(a => a.FileType != "Pdf"), hasPDFAttachment = x.Attachments.Any(a => a.FileType == "Pdf"),
                hospitalNameEn = x.HospitalNameEn, hospitalNameAr = x.HospitalNameAr, doctorNameEn = x.DoctorNameEn, doctorNameAr = x.DoctorNameAr,
                patientNameEn = f?.patientNameEn, patientNameAr = f?.patientNameAr,
            };
        }

        /// <summary>An allergy / chronic list item (TimelineAllergyModel: a numeric id).</summary>
        static JsonNode MrListItem(Store s, MrRecord x)
        {
            var o = JsonSerializer.SerializeToNode(MrHistory(s, x), Store.Json)!;
            o["id"] = x.TableID;
            o["startDate"] = x.Date;
            return o;
        }

        /// <summary>A card (MedicalRecordReturnModel): the record's own fields with its id and attachments.</summary>
        static JsonObject MrCard(MrRecord x)
        {
            var o = (JsonObject)x.Card.DeepClone();
            o["ID"] = x.TableID;
            o["IsManualAdd"] = x.IsManualAdd;
            o["attachments"] = JsonSerializer.SerializeToNode(x.Attachments, Store.Json);
            return o;
        }

        /// <summary>Allergy, BMI and vital-sign details: the record's own fields with the visit's date, place and people.</summary>
        static JsonObject MrDetails(Store s, MrRecord x)
        {
            var o = (JsonObject)x.Card.DeepClone();
            var f = s.MrFileOf(x);
            o["id"] = x.TableID; o["visitDate"] = x.Date; o["userId"] = x.UserId ?? f?.UserId;
            o["hospitalNameEn"] = x.HospitalNameEn; o["hospitalNameAr"] = x.HospitalNameAr; o["doctorNameEn"] = x.DoctorNameEn; o["doctorNameAr"] = x.DoctorNameAr;
            o["patientNameEn"] = f?.patientNameEn; o["patientNameAr"] = f?.patientNameAr;
            return o;
        }

        static object MrDetailsOf(Store s, Req r, string category)
        {
            var x = s.MrRecords.FirstOrDefault(m => m.TableID == MrLong(r["id"]) && m.Category == category);
            return x == null ? Env(404, null) : Ok(MrDetails(s, x));
        }

        static object MrVisitItem(Store s, MrVisit v)
        {
            var f = s.SyncFiles.FirstOrDefault(x => x.patientID == v.PatientID);
            return new
            {
                v.id, v.visitTypeNameEn, v.visitTypeNameAr, v.physicianNameEn, v.physicianNameAr, patientNameAr = f?.patientNameAr, patientNameEn = f?.patientNameEn,
                v.hospitalNameAr, v.hospitalNameEn, month = MrMonth(v.visitDate.Month), monthInNumbers = v.visitDate.Month, year = v.visitDate.Year.ToString(), v.visitDate,
                noRecords = s.MrRecords.Count(x => x.VisitId == v.id),
            };
        }

        /// <summary>The record to save: the user's manual record with that id when editing, else a new one.</summary>
        static (MrRecord, bool) MrUpsert(Store s, long id, string? userId, string category)
        {
            var x = id == 0 ? null : s.MrOf(userId).FirstOrDefault(m => m.TableID == id && m.Category == category && m.IsManualAdd);
            if (x != null) return (x, true);
            x = new MrRecord { TableID = s.MrNextTableId(), UserId = userId, Category = category, IsManualAdd = true, CreationDate = DateTime.Now };
            s.MrRecords.Add(x);
            return (x, false);
        }

        static object MrSaved(Store s, MrRecord x, bool updated) =>
            Ok(new { ID = x.Id, PatientRecordID = x.TableID, Attachments = x.Attachments, Updated = updated, NoOfRecord = s.MrOf(x.UserId).Count() });

        /// <summary>The "Model" part of a multipart upload, read like a request body.</summary>
        static Req MrModel(Req r, List<(string Name, string? FileName, byte[] Data)> parts)
        {
            var text = Encoding.UTF8.GetString(parts.FirstOrDefault(p => p.Name == "Model" && p.FileName == null).Data ?? Array.Empty<byte>());
            return new Req(r.Http, null, text.Length > 0 ? JsonNode.Parse(text) : null, text);
        }

        static readonly Dictionary<string, Func<Req, Store, object?>> MedicalRecordHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["SyncTimelineData"] = (r, s) =>
            {
                var uid = r["userId"];
                var list = s.MrOf(uid).ToList();
                var synced = s.SyncFiles.Where(f => f.UserId != null && f.UserId == uid).Max(f => f.LinkedAt);
                return Ok(new
                {
                    medicalHistoryData = list.Select(x => MrHistory(s, x)),
                    lastSyncDate = synced?.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                    chronicDiseaseCount = list.Count(x => x.Category == "Diagnose" && x.Chronic),
                    allergiesCount = list.Count(x => x.Category == "Allergy"),
                });
            },
            // Visits of the linked hospital files and (isManual) the user's own records, grouped by month, newest first.
            ["ViewVisit"] = (r, s) =>
            {
                var uid = r["userId"];
                var visits = s.MrVisitsOf(uid).ToList();
                var manual = bool.TryParse(r["isManual"], out var m) && m ? s.MrOf(uid).Where(x => x.IsManualAdd).ToList() : new List<MrRecord>();
                return MrNew(visits.Select(v => (v.visitDate.Year, v.visitDate.Month)).Concat(manual.Select(x => (x.Date.Year, x.Date.Month))).Distinct()
                    .OrderByDescending(k => k.Year).ThenByDescending(k => k.Month)
                    .Select(k => new
                    {
                        month = MrMonth(k.Month), year = k.Year,
                        visits = visits.Where(v => v.visitDate.Year == k.Year && v.visitDate.Month == k.Month).OrderByDescending(v => v.visitDate).Select(v => MrVisitItem(s, v)),
                        manualMedicalHistoryList = manual.Where(x => x.Date.Year == k.Year && x.Date.Month == k.Month).OrderByDescending(x => x.Date).Select(x => MrHistory(s, x)),
                    }));
            },
            ["VisitDetails"] = (r, s) =>
            {
                var v = s.MrVisits.FirstOrDefault(x => x.id.ToString() == r["id"]);
                if (v == null) return Env(404, null);
                var f = s.SyncFiles.FirstOrDefault(x => x.patientID == v.PatientID);
                return Ok(new
                {
                    v.id, v.visitDate, v.hospitalNameEn, v.hospitalNameAr, patientNameEn = f?.patientNameEn, patientNameAr = f?.patientNameAr, v.providerVisitID,
                    patientRecordID = v.PatientID.ToString(), v.visitTypeNameEn, v.visitTypeNameAr, v.physicianNameEn, v.physicianNameAr, v.chiefComplaint,
                    timelineModelList = s.MrRecords.Where(x => x.VisitId == v.id).Select(x => MrHistory(s, x)),
                });
            },
            ["GetCardUrl"] = (r, s) =>
            {
                var x = s.MrRecords.FirstOrDefault(m => m.TableID == MrLong(r["ID"]) && m.Category == r["EntityName"]);
                return x == null ? Env(404, null) : Ok(MrCard(x));
            },
            ["GetAllergiesById"] = (r, s) => MrDetailsOf(s, r, "Allergy"),
            ["GetDetailsOfBMIUrl"] = (r, s) => MrDetailsOf(s, r, "BMI"),
            ["GetDetailsOfVitalSignsUrl"] = (r, s) => MrDetailsOf(s, r, "VitalSign"),
            ["GetAllergiesURL"] = (r, s) => Ok(new { allergiesHistoryList = s.MrOf(r["userId"]).Where(x => x.Category == "Allergy").Select(x => MrListItem(s, x)) }),
            // The app sends no user here, so only a caller that adds userId gets records.
            ["GetAllChronicURL"] = (r, s) => MrNew(s.MrOf(r["userId"]).Where(x => x.Category == "Diagnose" && x.Chronic).Select(x => MrListItem(s, x))),
            ["DeleteInnerPageRecord"] = (r, s) =>
            {
                var uid = r["userId"];
                var x = s.MrOf(uid).FirstOrDefault(m => m.TableID == MrLong(r["recordId"]) && m.Category == r["EntityName"]);
                if (x != null) s.MrRecords.Remove(x);
                return Env(x == null ? 404 : 200, new { Deleted = x != null, NoOfRecord = s.MrOf(uid).Count() });
            },
            // The answer is the bare link (plain text); the link serves a PDF made from the lab's results.
            ["GetLabPdfUrl"] = (r, s) =>
            {
                var x = s.MrOf(r["userId"]).FirstOrDefault(m => m.TableID == MrLong(r["labId"]) && m.Category == "Lab");
                if (x == null) return Results.Text("");
                s.RecordFiles[$"lab-{x.TableID}.pdf"] = Store.MrLabPdf(x);
                return Results.Text($"{r.Own}files/records/documents/lab-{x.TableID}.pdf");
            },
            ["AddDiagnose"] = (r, s) =>
            {
                var (x, updated) = MrUpsert(s, MrLong(r["ID"]), r["UserId"], "Diagnose");
                var start = MrDate(r["StartDate"]) ?? DateTime.Today;
                var end = MrDate(r["EndDate"]);
                var occurence = r["OccurenceName"];
                x.TitleEn = x.TitleAr = r["ProblemName"];
                x.Date = start;
                x.Chronic = !string.IsNullOrEmpty(occurence);
                x.Active = end == null;
                x.DoctorNameEn = x.DoctorNameAr = r["PhysicianName"];
                x.Card = new JsonObject
                {
                    ["Note"] = r["ProblemName"], ["StartDateTimeDiag"] = MrD(start), ["EndDateTimeDiag"] = MrD(end),
                    ["occurenceEnName"] = occurence, ["occurenceArName"] = occurence == "Chronic" ? "مزمن" : occurence,
                    ["ChronicenName"] = x.Chronic ? "Yes" : "No", ["ChronicarName"] = x.Chronic ? "نعم" : "لا",
                    ["StillActiveenName"] = x.Active ? "Yes" : "No", ["StillActivearName"] = x.Active ? "نعم" : "لا",
                    ["PhysicianEnName"] = r["PhysicianName"], ["PhysicianArName"] = r["PhysicianName"],
                };
                return MrSaved(s, x, updated);
            },
            // Multipart: "files" (images) and "documents" (PDFs) parts, and the MedicationModel as "Model". An edit replaces the attachments with those sent.
            ["AddMedication"] = (r, s) =>
            {
                var parts = Store.MultipartParts(r);
                var m = MrModel(r, parts);
                var (x, updated) = MrUpsert(s, MrLong(m["ID"]), m["UserId"], "Medication");
                var start = MrDate(m["StartDate"]) ?? DateTime.Today;
                x.TitleEn = x.TitleAr = m["MedicationName"];
                x.Date = start;
                x.Active = m["State"] == "Taking";
                x.DoctorNameEn = x.DoctorNameAr = m["PhysicianName"];
                x.Card = new JsonObject
                {
                    ["EnName"] = m["MedicationName"], ["ArName"] = m["MedicationName"], ["StartDateTime"] = MrD(start), ["EndDateTime"] = MrD(MrDate(m["EndDate"])),
                    ["State"] = m["State"], ["Notes"] = m["Instructions"], ["requestingPhysicianEnName"] = m["PhysicianName"], ["requestingPhysicianArName"] = m["PhysicianName"],
                };
                x.Attachments = s.MrSaveAttachments(parts, Array.IndexOf(Store.MrCategories, "Medication"), x.TableID);
                return MrSaved(s, x, updated);
            },
            // Multipart as AddMedication; the Model is a MedicalRecordModel of a Lab, Rad, Operation or Procedure.
            ["SaveInnnerPageRecord"] = (r, s) =>
            {
                var parts = Store.MultipartParts(r);
                var m = MrModel(r, parts);
                var entity = m["EntityName"] ?? "";
                if (Array.IndexOf(Store.MrCategories, entity) <= 0) return Env(400, null);
                var (x, updated) = MrUpsert(s, MrLong(m["ID"]), m["UserId"], entity);
                var date = MrDate(m["Date"]) ?? DateTime.Today;
                string? desc = m["Description"], provider = m["Provider"];
                x.TitleEn = x.TitleAr = desc;
                x.Date = date;
                if (entity is "Lab" or "Rad") x.HospitalNameEn = x.HospitalNameAr = provider; else x.DoctorNameEn = x.DoctorNameAr = provider;
                x.Card = new JsonObject { ["EnName"] = desc, ["ArName"] = desc };
                switch (entity)
                {
                    case "Lab": x.Card["resultDate"] = MrD(date); x.Card["hospitalNameEnName"] = provider; x.Card["hospitalNameArName"] = provider; break;
                    case "Rad": x.Card["resultDate"] = MrD(date); x.Card["hospitalName"] = provider; break;
                    case "Operation": x.Card["StartDate"] = MrD(date); x.Card["EndDate"] = MrD(date); x.Card["SurgeonEnName"] = provider; x.Card["SurgeonArName"] = provider; break;
                    default: x.Card["PerformDate"] = MrD(date); x.Card["PerformedByEnName"] = provider; x.Card["PerformedByArName"] = provider; break;
                }
                x.Attachments = s.MrSaveAttachments(parts, Array.IndexOf(Store.MrCategories, entity), x.TableID);
                return MrSaved(s, x, updated);
            },

            // §16: hospital files.
            ["GetAllEntities"] = (r, s) =>
            {
                var country = r["PreferedCountry"] == "ksa" ? 2 : 1;
                var name = r["orderbyLanguage"] == "ar" ? "ArName" : "EnName";
                return Ok(s.SyncEntities.Where(e => (int)e!["CId"]! == country).OrderBy(e => (string?)e![name]).Select(e =>
                {
                    var o = e!.DeepClone();
                    o["Name"] = o[name]?.DeepClone();
                    return o;
                }));
            },
            ["GetPatientHospitalFilesURL"] = (r, s) => MrNew(s.SyncFiles
                .Where(f => f.BU_ID.ToString() == r["buId"] && Store.SyncKey(f.patientMobile) == Store.SyncKey(r["phoneNumber"]))
                .Select(f => new { f.patientID, f.patientCode, f.sourceID, f.patientMobile, f.patientNameAr, f.patientNameEn })),
            ["SendOTPMessage"] = (r, s) => { s.SyncIssueOtp(r["mobileNumber"]); return MrNew(true); },
            ["CheckOTP"] = (r, s) => MrNew(s.SyncCheckOtp(r["mobileNumber"], r["code"])),
            // Answers a SyncResult number, or 0 when the hospital has no file for that mobile.
            ["SyncPatientDataByProvider"] = (r, s) =>
            {
                var uid = r["UserID"];
                var files = s.SyncFiles.Where(f => f.BU_ID.ToString() == r["BusinessUnitID"] && Store.SyncKey(f.patientMobile) == Store.SyncKey(r["PatientMobile"])).ToList();
                if (files.Count == 0) return Ok(0);
                var file = files.FirstOrDefault(f => f.patientID.ToString() == r["PatientID"] || (f.patientCode != null && f.patientCode == r["PatientCode"]));
                if (file == null || string.IsNullOrEmpty(uid)) return Ok(3);
                if (file.UserId != null) return Ok(2);
                if (s.SyncFiles.Count(f => f.UserId == uid) >= Store.MrMaxLinkedFiles) return Ok(4);
                file.UserId = uid;
                file.LinkedAt = DateTime.Now;
                return Ok(1);
            },
        };
    }
}
