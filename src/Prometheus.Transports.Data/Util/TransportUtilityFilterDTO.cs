using System.Collections.Generic;
using SmileDealer.Utility.model;
using System.Linq;
using Smiledealer.Core.Services.Vehicles;

namespace Prometheus.Transports.Data.Util
{
    /// <summary>
    /// Transport Utility FilterDTO
    /// </summary>
    public class TransportUtilityFilterDTO
    {
        /// <summary>
        /// New Transports
        /// </summary>
        public bool newTransports { get; set; }

        /// <summary>
        /// Used Transports
        /// </summary>
        public bool usedTransports { get; set; }

        /// <summary>
        /// km 0 Transports
        /// </summary>
        public bool km0 { get; set; }

        /// <summary>
        /// Is a VIC
        /// </summary>
        public bool isVic { get; set; }

        /// <summary>
        /// Separe cars from vic (filterd; the vic must be in uids)
        /// </summary>
        public bool separatesTransportsFromVic { get; set; }

        /// <summary>
        /// solo per il modello le in promo
        /// </summary>
        public bool soloInPromo { get; set; }

        /// <summary>
        /// Brand
        /// </summary>
        public string brand { get; set; }

        /// <summary>
        /// solo per mezzi che hanno la foto
        /// </summary>
        public bool onlywithphoto { get; set; }

        /// <summary>
        /// Order by extended
        /// </summary>
        public OrderExtendedType order { get; set; }

        /// <summary>
        /// Filter transport
        /// </summary>
        /// <param name="transports">Trasports to filter</param>
        /// <returns>Trasports filtered</returns>
        public IList<Transport> Filter(IList<Transport> transports)
        {
            var query = transports.AsQueryable();

            // The usage filter applies unless all three flags are set. With all three false, every
            // transport is excluded.
            if (!newTransports || !usedTransports || !km0)
            {
                query = query
                    .Where(x => newTransports && x.MacroUsageCode == "nuova" ||
                    usedTransports && x.MacroUsageCode == "usata" ||
                    km0 && x.MacroUsageCode == "km 0");
            }

            // isVic takes precedence: when it is set, separatesTransportsFromVic has no effect.
            if (isVic)
            {
                query = query.Where(x => x.VehicleType == "R");
            }
            else if (separatesTransportsFromVic)
            {
                query = query.Where(x => x.VehicleType != "R");
            }

            if (soloInPromo)
            {
                // Only "s", in any case, counts as a promo. A null IsPromo is excluded.
                query = query.Where(x => x.IsPromo != null && x.IsPromo.ToLower() == "s");
            }

            if (!string.IsNullOrWhiteSpace(brand))
            {
                // Every transport must have a non-null Brand here, or ToLower throws.
                query = query.Where(x => x.Brand.ToLower() == brand.ToLower());
            }

            if (onlywithphoto == true)
            {
                query = query.Where(x => x.HasPhoto == true && x.NumPhoto > 0);
            }
            if (order == OrderExtendedType.CountAsc || order == OrderExtendedType.CountAndPriceAsc)
            {
                // Union works as a stable reorder that also removes duplicates. Items with more
                // than one image come first.
                query = query.Where(x => x.ImagesCount > 1).Union(query.Where(x => x.ImagesCount <= 1));
            }
            if (order == OrderExtendedType.PriceAsc || order == OrderExtendedType.CountAndPriceAsc)
            {
                // With CountAndPriceAsc this runs after the image reorder. Priced items move
                // first, and the image order is kept within each part.
                query = query.Where(x => x.SalePrice != null).Union(query.Where(x => x.SalePrice == null));
            }

            return query.ToList();
        }

    }
}
