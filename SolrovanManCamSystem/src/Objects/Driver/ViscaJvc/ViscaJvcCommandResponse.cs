/*
 * Carries a command's outcome: success flag, echoed request, result text, JSON data and error
 * text.
 */
using Newtonsoft.Json.Linq;

namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    public class ViscaJvcCommandResponse
    {
        public bool IsSuccess { get; set; }
        public string Requested { get; set; }
        public string Result { get; set; }
        public JObject Data { get; set; }
        public string Error { get; set; }
    }
}
