/*
 * Values rise with quality, Low 0 to High 2, so they compare numerically.
 */
using UnityEngine;

/// The water quality describes a certain set of features shaders can test for to
/// provide different rendering quality on different hardware.
public enum WaterQuality {
    High       = 2,
    Medium     = 1,
    Low        = 0
}
