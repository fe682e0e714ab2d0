// Stand-in for the app's backend: profile data beyond the account, related accounts, settings and stored files (store).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Server
{
    /// <summary>A user's profile data that the account does not hold: chosen lookups (by normalized name) and insurance details.</summary>
    public class PfProfile
    {
        public Dictionary<string, int> Lookups { get; } = new();
        public bool IsInsured { get; set; }
        public int PaymentType { get; set; } = 1;
        public long? ProviderPatientID { get; set; }
        public List<string> InsuredCardImages { get; set; } = new();
    }

    /// <summary>A family member linked to a main account.</summary>
    public class PfLink
    {
        public int Id { get; set; }
        public string? UserId { get; set; }
        public string? RelatedUserId { get; set; }
        public int RelationId { get; set; }
    }

    /// <summary>The UpdateUserData body (UpdateUserDataModel).</summary>
    public class PfUserData
    {
        public string? UserID { get; set; }
        public string? FirstName { get; set; }
        public string? SecondName { get; set; }
        public string? Email { get; set; }
        public string? patientMobile { get; set; }
        public string? CountryCode { get; set; }
        public int? GenderID { get; set; }
        public long? ProviderPatientID { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public bool IsInsured { get; set; }
        public int PaymentType { get; set; }
        public List<PfMedia>? InsuredCardImages { get; set; }
    }

    public class PfMedia
    {
        public string? Path { get; set; }
    }

    public partial class Store
    {
        public Dictionary<string, PfProfile> PfProfiles { get; } = new();
        public List<PfLink> PfLinks { get; } = new();
        /// <summary>Uploaded files by their path under files/ (profile-pictures/..., reservations/...).</summary>
        public Dictionary<string, byte[]> PfFiles { get; } = new();
        public JsonObject PfSettings => Seed["ProfileMobileSettings"]!.AsObject();
        public JsonArray PfCountries => Seed["ProfileCountries"]!.AsArray();

        string? _liveVersion;
        /// <summary>The app version the store offers (both platforms); a test sets a newer one to announce an update.</summary>
        public string LiveVersion
        {
            get { lock (this) return _liveVersion ?? PfSettings["LiveAndroidVersion"]!.GetValue<string>(); }
            set { lock (this) _liveVersion = value; }
        }

        /// <summary>The file stored under a path below files/ (for a route serving files/...).</summary>
        public byte[]? PfFile(string path)
        {
            lock (this) return PfFiles.TryGetValue(path, out var b) ? b : null;
        }

        public PfProfile PfProfileOf(string? userId)
        {
            if (!PfProfiles.TryGetValue(userId ?? "", out var p)) PfProfiles[userId ?? ""] = p = new PfProfile();
            return p;
        }

        /// <summary>Stores a profile picture and answers its name (the part after files/profile-pictures/).</summary>
        public string PfSavePicture(byte[] data, string? fileName)
        {
            var name = Guid.NewGuid().ToString("N") + (Path.GetExtension(fileName) is { Length: > 0 } e ? e : ".jpg");
            PfFiles["profile-pictures/" + name] = data;
            return name;
        }

        /// <summary>One name for a lookup whichever way a caller spells it: "SKLP_BloodTypeID", "BloodType" and "SKLP_BloodTypeLst" are all "blood".</summary>
        public static string PfNorm(string? name)
        {
            var n = Regex.Replace((name ?? "").Trim().ToLowerInvariant(), "^s[kl]{2}p_", "");
            n = Regex.Replace(n, "(lst|id)$", "");
            return Regex.Replace(Regex.Replace(n, "(habits?|types?)$", ""), "[^a-z]", "");
        }

        public JsonArray PfLookup(string list) => Seed["ProfileLookups"]![list]!.AsArray();

        /// <summary>The item the user chose from a lookup list, or null.</summary>
        public JsonNode? PfChosen(string? userId, string list) =>
            PfProfileOf(userId).Lookups.TryGetValue(PfNorm(list), out var id) ? PfLookup(list).FirstOrDefault(x => x!["ID"]!.GetValue<int>() == id)?.DeepClone() : null;
    }
}
