// Stand-in for the app's backend: the in-memory store, seeded from seed.json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>An account: the fields of the app's EllaVexDTOModel and UserDTOModel.</summary>
    public class Account
    {
        public string? ID { get; set; }
        public string? Email { get; set; }
        public string? MobileNumber { get; set; }
        public string? MobileCountryCode { get; set; }
        public string? Password { get; set; }
        public string? Language { get; set; }
        public string? Country { get; set; }
        public string? NationalID { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string? FirstName { get; set; }
        public string? SecondName { get; set; }
        public string? ThirdName { get; set; }
        public string? FourthName { get; set; }
        public string? Photo { get; set; }
        public int? GenderID { get; set; }
        public int? CountryCodeID { get; set; }
        public bool IsVerified { get; set; }
        public bool IsPhone => string.IsNullOrEmpty(Email);
        public string? JwtSecurityToken { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string? ProviderKey { get; set; }
        public string? ProviderType { get; set; }
        public bool IsInsertedByRelated { get; set; }
        public bool IsActive { get; set; }
        public string? VerificationCode { get; set; }

        /// <summary>The copy sent to the app: no password, no code.</summary>
        public Account Public()
        {
            var copy = (Account)MemberwiseClone();
            copy.Password = null;
            copy.VerificationCode = null;
            return copy;
        }
    }

    public partial class Store
    {
        public static readonly JsonSerializerOptions Json = new() { PropertyNameCaseInsensitive = true, PropertyNamingPolicy = null, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString };

        /// <summary>The whole seed file, one section per key; later sections are read from here.</summary>
        public JsonObject Seed { get; }
        public List<Account> Users { get; }
        /// <summary>Push registrations by device id (NotifyRegisterURL bodies).</summary>
        public Dictionary<string, JsonNode?> Devices { get; } = new();
        public TextWriter Log { get; }

        public Store(string seedPath, TextWriter log)
        {
            Log = log;
            Seed = JsonNode.Parse(File.ReadAllText(seedPath))!.AsObject();
            Users = Seed["Users"]?.Deserialize<List<Account>>(Json) ?? new();
        }

        // Registration drops the mobile's leading zero while login sends it as typed, so both sides are compared without it.
        static string Key(string? s) => (s ?? "").Trim().TrimStart('+', '0').ToLowerInvariant();

        public Account? Find(string? mobileOrEmail)
        {
            var k = Key(mobileOrEmail);
            return k.Length == 0 ? null : Users.FirstOrDefault(u => Key(u.Email) == k || Key(u.MobileNumber) == k);
        }

        public Account? FindById(string? id) => Users.FirstOrDefault(u => u.ID == id);

        /// <summary>Issues a new 4-digit code and "sends" it by printing it (the SMS gateway's stand-in).</summary>
        public string IssueCode(Account user)
        {
            user.VerificationCode = Random.Shared.Next(1000, 10000).ToString();
            var to = string.IsNullOrEmpty(user.Email) ? user.MobileCountryCode + user.MobileNumber : user.Email;
            Log.WriteLine($"SMS to {to}: your verification code is {user.VerificationCode}");
            Log.Flush();
            return user.VerificationCode;
        }

        /// <summary>The last code issued for a user id, e-mail or mobile number (for tests).</summary>
        public string? LastCode(string userIdOrContact)
        {
            lock (this) return (FindById(userIdOrContact) ?? Find(userIdOrContact))?.VerificationCode;
        }

        public static string NewToken() => Guid.NewGuid().ToString("N");
    }
}
