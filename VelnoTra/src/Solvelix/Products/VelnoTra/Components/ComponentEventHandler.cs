/*
 * Delegate types that components use to signal a pass/fail result change or an information change.
 */
using System;

namespace Solvelix.Products.VelnoTra.Components {
    internal delegate void ResultsChangedEventHandler(object sender, bool passed);
    internal delegate void InformationChangedEventHandler(object sender, EventArgs e);
}
