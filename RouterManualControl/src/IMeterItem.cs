/*
 * Meter readings P0, P1, R0 and R1 for one matrix pin, with an owner id. UpdateValues takes the
 * four floats in the order p0, p1, r0, r1, or another IMeterItem; Changed is read-only.
 */
using D3API.Common;
using D3API.Common.Generic;
using MatrixTypes;
using System;

namespace RouterManualControl
{
    public interface IMeterItem : ICustomItem, IDefaultItemLoadEvent, IOwner, System.ICloneable
    {
        MatrixPin Pin { get; set; }
        float P1 { get; set; }
        float P0 { get; set; }
        float R0 { get; set; }
        float R1 { get; set; }
        bool Changed { get; }

        void UpdateValues(float p0, float p1, float r0, float r1);
        void UpdateValues(IMeterItem upItem);
    }
}
