// Stand-in for the app's backend: profile, personal data, settings, terms/privacy, related accounts (endpoints.md §2, §3).
using System.Globalization;
using System.Reflection;
using System.Text.Json.Nodes;

namespace Server
{
    public static partial class Program
    {
        /// <summary>The lifestyle lookup lists; the user's choice is named DietaryHabits where the list is DietaryTypes.</summary>
        static readonly string[] PfLifeStyle = { "ActivityLevel", "AlcoholConsumption", "DietaryTypes", "IllicitDrug", "OrganDonor", "SmokingHabit", "UseofCaffeine", "Wheelchair" };

        static JsonObject PfLists(Store s, IEnumerable<string> lists)
        {
            var o = new JsonObject();
            foreach (var n in lists) o[$"SKLP_{n}Lst"] = s.PfLookup(n).DeepClone();
            return o;
        }

        static JsonObject PfLifeStyleData(Store s, Account u)
        {
            var o = new JsonObject { ["ID"] = s.Users.IndexOf(u) + 1, ["userID"] = u.ID };
            foreach (var n in PfLifeStyle) o["SKLP_" + (n == "DietaryTypes" ? "DietaryHabits" : n)] = s.PfChosen(u.ID, n);
            return o;
        }

        static object PfPersonalData(Store s, Account u) => new
        {
            UserName = $"{u.FirstName} {u.SecondName}".Trim(), firstName = u.FirstName, secondName = u.SecondName, UserPhoto = u.Photo, ID = s.Users.IndexOf(u) + 1,
            userID = u.ID, DateOfBirth = u.DateOfBirth?.ToString("yyyy-MM-dd"), u.GenderID, u.Email, u.IsVerified, u.IsPhone, u.MobileNumber, u.NationalID,
            Numberofchildren = s.PfProfileOf(u.ID).Lookups.TryGetValue("numberofchildren", out var c) ? c : (int?)null, Occupation = (string?)null,
            countryCodeID = u.CountryCodeID, u.Country,
            SKLP_BloodType = s.PfChosen(u.ID, "BloodType"), SKLP_Education = s.PfChosen(u.ID, "Education"), SKLP_MaritalStatus = s.PfChosen(u.ID, "MaritalStatus"),
        };

        /// <summary>The mobile number as the booking forms show it: without the country code, with its leading 0.</summary>
        static string? PfLocalMobile(Account u) => string.IsNullOrEmpty(u.MobileNumber) ? null : u.MobileNumber.StartsWith("0") ? u.MobileNumber : "0" + u.MobileNumber;

        static string? PfPhotoUrl(Req r, string? photo) => string.IsNullOrEmpty(photo) ? null : r.Own + "files/profile-pictures/" + photo;

        static object PfAccountItem(Req r, Account u, PfLink? link, Account main, Store s)
        {
            var relation = link == null ? null : s.Seed["ProfileRelationships"]!.AsArray().FirstOrDefault(x => x!["id"]!.GetValue<int>() == link.RelationId);
            u.JwtSecurityToken ??= Store.NewToken();
            return new
            {
                id = link?.Id ?? 0, userId = main.ID, relatedUserId = link?.RelatedUserId ?? main.ID, relatedArName = relation?["arName"]?.GetValue<string>(),
                relatedEnName = relation?["enName"]?.GetValue<string>(), firstName = u.FirstName, secondName = u.SecondName, genderId = u.GenderID,
                photo = PfPhotoUrl(r, u.Photo), isMain = link == null, email = u.Email, mobileNumber = u.MobileNumber, language = u.Language, country = u.Country,
                nationalId = u.NationalID, dateOfBirth = u.DateOfBirth?.ToString("yyyy-MM-dd"), countryCodeId = u.CountryCodeID, financialStateId = (int?)null,
                providerType = u.ProviderType, providerKey = u.ProviderKey, isActive = u.IsActive, isInsertedByRelated = u.IsInsertedByRelated,
                jwtSecurityToken = u.JwtSecurityToken,
            };
        }

        /// <summary>The main account first, then its family members.</summary>
        static List<object> PfAccounts(Req r, Store s, Account main) =>
            new[] { PfAccountItem(r, main, null, main, s) }
                .Concat(s.PfLinks.Where(l => l.UserId == main.ID).Select(l => (l, u: s.FindById(l.RelatedUserId))).Where(x => x.u != null).Select(x => PfAccountItem(r, x.u!, x.l, main, s)))
                .ToList();

        static readonly Dictionary<string, Func<Req, Store, object?>> ProfileHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["GetProfileData"] = (r, s) =>
            {
                var u = s.FindById(r["UserID"]);
                if (u == null) return Env(404, null);
                var personal = PfLists(s, new[] { "BloodType", "Education", "MaritalStatus", "Gender" });
                personal["SLKP_CountryLst"] = new JsonArray(s.PfCountries.Select(c => (JsonNode)new JsonObject { ["ID"] = c!["ID"]!.GetValue<int>(), ["Name"] = c["Name"]!.GetValue<string>(), ["Code"] = c["Code"]!.GetValue<string>() }).ToArray());
                return Ok(new { LifeStyleLookups = PfLists(s, PfLifeStyle), UserLifeStyleData = PfLifeStyleData(s, u), PersonalLookups = personal, PersonalDataModel = PfPersonalData(s, u) });
            },
            ["LifeStyleLookups"] = (r, s) => Ok(PfLists(s, PfLifeStyle)),
            ["LifeStyleDataUser"] = (r, s) => s.FindById(r["id"]) is { } u ? Ok(PfLifeStyleData(s, u)) : Env(404, null),
            ["UpdateUserName"] = (r, s) =>
            {
                var u = s.FindById(r["userId"]);
                if (u == null) return Env(404, "User not found");
                u.FirstName = r["fName"];
                u.SecondName = r["sName"];
                return Ok("Name updated");
            },
            // newPhoto is a name StreamFileUrl answered (the picture is served under files/profile-pictures/).
            ["UpdateUserPhoto"] = (r, s) =>
            {
                var u = s.FindById(r["userId"]);
                if (u == null) return Env(404, "User not found");
                u.Photo = r["newPhoto"];
                return Ok("Photo updated");
            },
            // Personal lookups (blood type, education, marital status, number of children) by picker name.
            ["UpdatePersonalDataPerSingleEntry"] = (r, s) =>
            {
                if (s.FindById(r["userId"]) == null) return Env(404, false);
                s.PfProfileOf(r["userId"]).Lookups[Store.PfNorm(r["propertyName"])] = BkInt(r["propertyValue"]);
                return Ok(true);
            },
            // /{userId}/{lookupId}; the body is the lookup's name.
            ["UpdateLifeStyleLookup"] = (r, s) =>
            {
                var u = s.FindById(r.Rest.ElementAtOrDefault(0));
                if (u == null) return Env(404, false);
                s.PfProfileOf(u.ID).Lookups[Store.PfNorm(r.Text)] = BkInt(r.Rest.ElementAtOrDefault(1));
                return Ok(true);
            },
            // /{userId}/{value}; the body is the name of the account field (GenderID, DateOfBirth, Email, ...).
            ["UpdatePersonalUserDataPerSingleEntry"] = (r, s) =>
            {
                var u = s.FindById(r.Rest.ElementAtOrDefault(0));
                var prop = typeof(Account).GetProperty(r.Text.Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (u == null || prop == null || !prop.CanWrite) return Env(404, false);
                var value = Uri.UnescapeDataString(string.Join("/", r.Rest.Skip(1)));
                prop.SetValue(u, value.Length == 0 ? null : Convert.ChangeType(value, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType, CultureInfo.InvariantCulture));
                return Ok(true);
            },
            ["GetMainPersonalDataPerUser"] = (r, s) =>
            {
                var u = s.FindById(r["userId"]);
                if (u == null) return Ok(new { }); // a guest: an empty profile
                var p = s.PfProfileOf(u.ID);
                var gender = u.GenderID is 1 or 2 ? s.PfLookup("Gender")[u.GenderID.Value - 1]!["Name_En"]!.GetValue<string>() : null;
                return Ok(new
                {
                    PatientName = $"{u.FirstName} {u.SecondName}".Trim(), u.FirstName, u.SecondName, isPhone = u.IsPhone, MobileNumberWithoutCode = PfLocalMobile(u),
                    patientMobile = PfLocalMobile(u), CountryCode = u.MobileCountryCode, Gender = gender, u.GenderID, p.ProviderPatientID, u.Email,
                    SelectedGender = u.GenderID == null ? null : new { GenderID = u.GenderID.Value, GenderName = gender },
                    // A follow-up when the user already visited this hospital.
                    IsFollowUp = s.Reservations.Any(x => x.UserId == u.ID && !x.Cancelled && !x.Full && x.Date < DateTime.Today && s.BkPatternOf(x.PatternId)?.HospitalID == BkInt(r["businessUnitId"])),
                    u.DateOfBirth, p.IsInsured, MediaFiles = p.InsuredCardImages.Select(x => new { Path = x }), p.PaymentType,
                    CardImage1 = p.InsuredCardImages.ElementAtOrDefault(0), CardImage2 = p.InsuredCardImages.ElementAtOrDefault(1),
                });
            },
            ["UpdateUserData"] = (r, s) =>
            {
                var m = r.As<PfUserData>();
                var u = s.FindById(m?.UserID);
                if (m == null || u == null) return Env(404, false);
                if (!string.IsNullOrWhiteSpace(m.FirstName)) u.FirstName = m.FirstName.Trim();
                if (!string.IsNullOrWhiteSpace(m.SecondName)) u.SecondName = m.SecondName.Trim();
                if (!string.IsNullOrWhiteSpace(m.Email)) u.Email = m.Email.Trim();
                if (!string.IsNullOrWhiteSpace(m.patientMobile)) (u.MobileNumber, u.MobileCountryCode) = (m.patientMobile.Trim().TrimStart('0'), m.CountryCode ?? u.MobileCountryCode);
                u.GenderID = m.GenderID ?? u.GenderID;
                u.DateOfBirth = m.DateOfBirth ?? u.DateOfBirth;
                var p = s.PfProfileOf(u.ID);
                p.IsInsured = m.IsInsured;
                p.PaymentType = m.PaymentType > 0 ? m.PaymentType : p.PaymentType;
                p.ProviderPatientID = m.ProviderPatientID ?? p.ProviderPatientID;
                p.InsuredCardImages = m.InsuredCardImages?.Select(x => x.Path ?? "").Where(x => x.Length > 0).ToList() ?? p.InsuredCardImages;
                return Ok(true);
            },
            // A multipart upload (part "file"); answers the new picture's name in a list.
            ["StreamFileUrl"] = (r, s) =>
            {
                var file = Store.MultipartParts(r).FirstOrDefault(x => x.FileName != null);
                return file.Data == null ? Env(400, null) : Ok(new[] { s.PfSavePicture(file.Data, file.FileName) });
            },
            ["StopNotifyURL"] = (r, s) => Ok(s.Devices.Remove(r["deviceId"] ?? "")),
            ["GetTermsPrivacyURL"] = (r, s) => Ok(new
            {
                TermsArURL = r.Own + "terms/ar", TermsEnURL = r.Own + "terms/en", PrivacyArURL = r.Own + "privacy/ar", PrivacyEnURL = r.Own + "privacy/en",
            }),
            ["SetUserConfiguration"] = (r, s) =>
            {
                var u = s.FindById(r["UserId"]);
                if (u == null) return Env(404, false);
                u.Language = r["Language"];
                u.Country = s.PfCountries.FirstOrDefault(c => c!["ID"]!.GetValue<int>() == BkInt(r["CountryId"]))?["Name"]?.GetValue<string>() ?? u.Country;
                return Ok(true);
            },
            ["GetMobileLocalSettings"] = (r, s) =>
            {
                var o = (JsonObject)s.PfSettings.DeepClone();
                o["LiveAndroidVersion"] = s.LiveVersion;
                o["LiveIOSVersion"] = s.LiveVersion;
                return Ok(o);
            },
            ["GetWhatsappNumber"] = (r, s) => Ok(s.Seed["ProfileWhatsapp"]!.AsArray().FirstOrDefault(x => x!["CountryId"]!.GetValue<int>() == BkInt(r["countryId"]))),
            ["GetRelationShipLookup"] = (r, s) => Ok(s.Seed["ProfileRelationships"]),
            ["GetRelatedUsersByUserURL"] = (r, s) => s.FindById(r["userId"]) is { } u ? Ok(PfAccounts(r, s, u)) : Env(404, null),
            // Links a family member (the account registered for them, or a new one) to the main account; answers the accounts.
            ["AddRelatedAccountInfoURL"] = (r, s) =>
            {
                var main = s.FindById(r["UserId"]);
                if (main == null) return Env(404, null);
                var u = s.FindById(r["RelatedUserId"]);
                if (u == null)
                {
                    u = new Account { ID = Guid.NewGuid().ToString(), IsVerified = true, CreatedDate = DateTime.Now, Language = main.Language, CountryCodeID = main.CountryCodeID };
                    s.Users.Add(u);
                }
                u.FirstName = r["FirstName"];
                u.SecondName = r["SecondName"];
                u.GenderID = BkInt(r["GenderId"]) is > 0 and var g ? g : null;
                u.IsActive = BkBool(r["IsActive"]);
                u.IsInsertedByRelated = BkBool(r["IsInsertedByRelated"]);
                if (!string.IsNullOrEmpty(r["ImageBase64"])) u.Photo = s.PfSavePicture(Convert.FromBase64String(r["ImageBase64"]!), null);
                var link = s.PfLinks.FirstOrDefault(l => l.UserId == main.ID && l.RelatedUserId == u.ID);
                if (link == null) s.PfLinks.Add(link = new PfLink { Id = s.PfLinks.Count + 1, UserId = main.ID, RelatedUserId = u.ID });
                link.RelationId = BkInt(r["RelatedId"]);
                return Ok(PfAccounts(r, s, main));
            },
        };
    }
}
