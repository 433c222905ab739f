// Stand-in for the backend's database: the seed files, and what the app changes, kept for the run.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    /// <summary>
    /// An employee with what only the server knows: the password, the roles per module, the
    /// supervisor and the sign-in switches.
    /// </summary>
    public class Employee : EmpItem
    {
        public string Company { get; set; }
        public string Password { get; set; }
        public string EPassword { get; set; }
        public string IcNo { get; set; }
        public bool TempPassword { get; set; }
        public bool TwoFA { get; set; }
        public string Supervisor { get; set; }
        public Dictionary<string, List<string>> Roles { get; set; } = new Dictionary<string, List<string>>();

        public List<string> RolesIn(string module) => module != null && Roles.TryGetValue(module, out var roles) ? roles : new List<string> { "emp" };
    }

    /// <summary>
    /// A signed-in session, found by its token.
    /// </summary>
    public class Session
    {
        public string Token { get; set; }
        public Employee Emp { get; set; }
        public string Period { get; set; }
        public string Language { get; set; }
        public string Otp { get; set; }
        public DateTime OtpExpires { get; set; }
    }

    public class MenuSeed : MenuItem
    {
        public string Module { get; set; }
    }

    public class Vocabulary : LanguageItem
    {
        public string Language { get; set; }
        public string Page { get; set; }
    }

    public partial class Store
    {
        private readonly string _seedFolder;
        private readonly string _files = Path.Combine(Path.GetTempPath(), "stub-server-files-" + Guid.NewGuid().ToString("N"));

        public Store(string seedFolder)
        {
            _seedFolder = seedFolder;
            Directory.CreateDirectory(_files);
            JObject seed = Seed("app.json");
            Version = (string)seed["Version"];
            Config = seed["Config"].ToObject<Dictionary<string, string>>();
            Employees = seed["Employees"].ToObject<List<Employee>>();
            Modules = seed["Modules"].ToObject<List<ModuleResponse>>();
            Menus = seed["Menus"].ToObject<List<MenuSeed>>();
            Codes = seed["Codes"].ToObject<Dictionary<string, List<OptionItem>>>();
            Languages = seed["Languages"].ToObject<List<LanguageItem>>();
            Vocabularies = seed["Vocabularies"].ToObject<List<Vocabulary>>();
            AllowedTypes = seed["AllowedTypes"].ToObject<List<string>>();
            InitLeave();
            InitClaim();
            InitPurchase();
            InitPaySlip();
            InitEEA();
            InitHris();
            InitTimeSheet();
            InitOtReq();
        }

        /// <summary>
        /// Each module's part of the store loads its own seed file here.
        /// </summary>
        partial void InitLeave();
        partial void InitClaim();
        partial void InitPurchase();
        partial void InitPaySlip();
        partial void InitEEA();
        partial void InitHris();
        partial void InitTimeSheet();
        partial void InitOtReq();

        public string Version { get; }
        public Dictionary<string, string> Config { get; }
        public List<Employee> Employees { get; }
        public List<ModuleResponse> Modules { get; }
        public List<MenuSeed> Menus { get; }
        public Dictionary<string, List<OptionItem>> Codes { get; }
        public List<LanguageItem> Languages { get; }
        public List<Vocabulary> Vocabularies { get; }
        public List<string> AllowedTypes { get; }
        public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();
        /// <summary>
        /// Push tokens registered per employee, with the modules they subscribe to.
        /// </summary>
        public Dictionary<string, HashSet<string>> PushTokens { get; } = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// One seed file of the Seed folder.
        /// </summary>
        public JObject Seed(string name)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(_seedFolder, name)));
        }

        public Employee Emp(string empNo)
        {
            return Employees.FirstOrDefault(e => string.Equals(e.EmpNo, empNo, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The employees a user may act for in a role: himself as emp, his subordinates as sup,
        /// everyone as hr.
        /// </summary>
        public IEnumerable<Employee> EmpsFor(Employee me, string role)
        {
            switch (role)
            {
                case "sup": return Employees.Where(e => e.Supervisor == me.EmpNo);
                case "hr": return Employees;
                default: return Employees.Where(e => e == me);
            }
        }

        /// <summary>
        /// Keeps an uploaded file and gives the name it is served under at /files/{name}.
        /// </summary>
        public string SaveFile(string fileName, byte[] content)
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8) + "_" + Path.GetFileName(fileName ?? "file");
            File.WriteAllBytes(Path.Combine(_files, name), content);
            return name;
        }

        public string FilePath(string name)
        {
            return Path.Combine(_files, Path.GetFileName(name));
        }
    }
}
