/*
 * Collects the buttons on every page of a layout whose NextButtons list references a given id,
 * each paired with that link's AutoStart flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace NJM.Model {
    public static class LayoutHelper {
        public static List<ButtonLink> GetPrevButtonArray(this ILayout layout, string btn_id) {
            var ret = new List<ButtonLink>();

            foreach (var p in layout.Pages) {
                foreach (var b in p.Buttons) {
                    // Buttons with no NextButtons list, and the target button itself, are skipped.
                    if (b.NextButtons != null && b.Id != btn_id) {
                        var nextBtns = b.NextButtons;
                        // Only the first matching link is taken, so duplicate links from one
                        // button yield one entry.
                        var prevBtn = nextBtns.FirstOrDefault(x => x.BtnId == btn_id);
                        if (prevBtn != null) {
                            ret.Add(new ButtonLink(b.Id, prevBtn.AutoStart));
                        }
                    }
                }
            }

            return ret;
        }
    }
}
