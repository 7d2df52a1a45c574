/*
 * A grid that lists its items, and can include the inactive ones.
 */
using System.Collections.Generic;

public interface IAbstractGrid
{
    IEnumerable<IAbstractGridItem> GetElements(bool includeInactive);
}
