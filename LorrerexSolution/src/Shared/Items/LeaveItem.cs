/*
 * Pairs one LeaveEntity with a list of LeaveDetailsEntity records.
 */
using Lorrerex.Solution.Shared.Entities;
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Items
{
    public class LeaveItem
    {
        public LeaveEntity Leave;
        public List<LeaveDetailsEntity> LeaveDetails;
    }
}
