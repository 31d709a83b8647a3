/*
 * Data holder for one media plan in an export: ids, title, status, date range, spots, discounts
 * and modify date. ReportsPreparator uses only MdbId, passing it to report generation.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace BPMIntegrationPlugin.Models
{
  internal class ExportMediaPlan
  {
    public int       MdbId         { get; set; }
    public Guid      CovenanteeId  { get; set; }
    public string    Title         { get; set; }
    public int       Status        { get; set; }
    public DateTime  BeginDate     { get; set; }
    public DateTime  EndDate       { get; set; }
    public List<ExportSpot> Spots  { get; set; }
    public List<ExportDiscount> Discounts { get; set; }
    public DateTime  ModifyDate    { get; set; }
  }
}
