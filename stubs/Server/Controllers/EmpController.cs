// Stand-in for the backend Web API: employees and their photos.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class EmpController : BaseController
    {
        public EmpResponse GetEmp(EmpRequest request)
        {
            Session session = Auth(request);
            Employee emp = Store.Emp(request.EmpParam?.Query.EmpNo) ?? session.Emp;
            return Ok(new EmpResponse { Emps = new() { Item(emp, request.RequirePhoto) } });
        }

        /// <summary>
        /// The employees the user may act for in his current role, or the one the query names.
        /// </summary>
        public EmpResponse GetEmpByRole(EmpRequest request)
        {
            Session session = Auth(request);
            string empNo = request.EmpParam?.Query.EmpNo;
            var emps = Store.EmpsFor(session.Emp, Role(session, request))
                .Where(e => string.IsNullOrEmpty(empNo) || e.EmpNo == empNo)
                .Select(e => Item(e, request.RequirePhoto));
            return Ok(new EmpResponse { Emps = new(emps) });
        }

        public EmpResponse UploadFoto(IFormFile file, EmpRequest request)
        {
            Employee emp = Auth(request).Emp;
            if (file == null) throw new Refusal("Photo uploaded failed.");
            using var content = new MemoryStream();
            file.CopyTo(content);
            emp.PhotoPath = "files/" + Store.SaveFile(file.FileName, content.ToArray());
            return Ok(new EmpResponse { Emps = new() { Item(emp, true) } });
        }

        /// <summary>
        /// What the app may see of an employee.
        /// </summary>
        private static EmpItem Item(Employee e, bool photo)
        {
            return new EmpItem
            {
                EmpNo = e.EmpNo, EmpName = e.EmpName, EmpAlias = e.EmpAlias, Sex = e.Sex, EmailAddress = e.EmailAddress,
                MobilePhone = e.MobilePhone, HiredDate = e.HiredDate, Department = e.Department, Occupation = e.Occupation,
                JobGrade = e.JobGrade, PhotoPath = photo ? e.PhotoPath : null
            };
        }
    }
}
