/*
 * Lists the kinds of source an ad impression can be classed as.
 */
using UnityEngine;

namespace BellaVan
{
    public enum AdImpressionType {
        Direct,
        BellavanAdNetwork,
        Passback,
        Unsupported
    };
}
