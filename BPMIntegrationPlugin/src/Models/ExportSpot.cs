/*
 * Data holder for one spot within an ExportMediaPlan: air time and duration, title, region, type,
 * value before and after discounts, and the spot's own discount list.
 */
using System;
using System.Collections.Generic;

namespace BPMIntegrationPlugin.Models
{
  internal class ExportSpot
  {
    public DateTime             AirTime           { get; set; }
    public string               SpotTitle         { get; set; }
    public string               Region            { get; set; }
    public decimal              ValueBeforeDiscounts  { get; set; }
    public decimal              ValueAfterDiscounts   { get; set; }
    public string               SpotType          { get; set; }
    public TimeSpan             AirDuration       { get; set; }
    public List<ExportDiscount> Discounts         { get; set; }
  }
}
