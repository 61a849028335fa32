using Prometheus.Transports.Data.Interface;
using SmileDealer.Utility.model;
using SmileDealer.Utility.models;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using Smiledealer.Core.Services.Vehicles;
using System;
using System.Reflection;

namespace Prometheus.Transports.Data.Util
{
    /// <summary>
    /// Transport Utility
    /// </summary>
    public class TransportUtility
    {
        /// <summary>
        /// Get transport filtered
        /// </summary>
        /// <param name="uids">Uids</param>
        /// <param name="filt">Filtro</param>
        /// <param name="models">Modelli da includere</param>
        /// <param name="brands">Brand da includere</param>
        /// <param name="maxTransports">Mx trasporti presenti</param>
        /// <param name="includeAllAccessories">Includia tutti gli accessori</param>
        /// <param name="filterStockWithDealerPolicies">Usa la politica del dealer per i veicoli del concessionario</param>
        /// <param name="onlyMotorCycles">Restituisci solo Motocicli</param>
        /// <param name="separatesTransportsFromVic">separa i transporti dai vic reperiti con la lista degli uid</param>
        /// <param name="fuels">Alimentazione</param>
        /// <param name="allStockIfZeroCount">Se con i filtri impostati non mi restitutice alcun elemento ri recupero tutto</param>
        /// <param name="membersNotNullOrEmpty">Recupera trasporti esclusivamente con questi membri non nulli</param>
        /// <returns>Trasporti filtrati</returns>
        public static IEnumerable<Transport> SetFeatureTransport(ITransportService _TransportService, List<long> uids, TransportUtilityFilterDTO filt, List<Tuple<string, string>> models, List<string> brands, int maxTransports, bool includeAllAccessories = false, bool filterStockWithDealerPolicies = false, bool onlyMotorCycles = false, bool separatesTransportsFromVic = false, List<string> fuels = null, bool allStockIfZeroCount = true, List<Expression<Func<object>>> membersNotNullOrEmpty = null, List<Func<Transport, bool>> predicates = null)
        {
            // Only the transports are returned; the statistics computed by the wrapped method are
            // discarded.
            return SetFeatureTransportAndTransportStatsViewModel(_TransportService, uids, filt, models, brands, maxTransports, includeAllAccessories, filterStockWithDealerPolicies, onlyMotorCycles, separatesTransportsFromVic, fuels, allStockIfZeroCount, membersNotNullOrEmpty, predicates).transports;
        }

        /// <summary>
        /// Get transport filtered and transport stats for models selected by user
        /// </summary>
        /// <param name="uids">Uids</param>
        /// <param name="filt">Filtro</param>
        /// <param name="models">Modelli da includere</param>
        /// <param name="brands">Brand da includere</param>
        /// <param name="maxTransports">Mx trasporti presenti</param>
        /// <param name="includeAllAccessories">Includia tutti gli accessori</param>
        /// <param name="filterStockWithDealerPolicies">Usa la politica del dealer per i veicoli del concessionario</param>
        /// <param name="onlyMotorCycles">Restituisci solo Motocicli</param>
        /// <param name="fuels">Alimentazione</param>
        /// <param name="allStockIfZeroCount">Se con i filtri impostati non mi restitutice alcun elemento ri recupero tutto</param>
        /// <param name="membersNotNullOrEmpty">Recupera trasporti esclusivamente con questi membri non nulli</param>
        /// <returns>Trasporti filtrati</returns>
        public static TransportStatsViewModel SetFeatureTransportAndTransportStatsViewModel(ITransportService _TransportService, List<long> uids, TransportUtilityFilterDTO filt, List<Tuple<string, string>> models, List<string> brands, int maxTransports, bool includeAllAccessories = false, bool filterStockWithDealerPolicies = false, bool onlyMotorCycles = false, bool separatesTransportsFromVic = false, List<string> fuels = null, bool allStockIfZeroCount = true, List<Expression<Func<object>>> membersNotNullOrEmpty = null, List<Func<Transport, bool>> predicates = null)
        {
            // Starts empty so that the Union below, and the Count check, work even when no uid is
            // given.
            IEnumerable<Transport> query = new List<Transport>();

            //Cars Transport con Uids
            if (uids != null && uids.Count > 0)
            {
                List<Transport> selecteds = new List<Transport>();
                // Picked items follow the order of uids. Unknown uids are skipped, and a uid
                // listed twice is added twice unless the Union below runs and removes the repeat.
                var transports = _TransportService.GetAllVehicles(true, includeAllAccessories, filterStockWithDealerPolicies, onlyMotorCycles);
                foreach (var uid in uids)
                {
                    var transport = transports.FirstOrDefault(x => x.UID == uid);
                    if (transport != null) selecteds.Add(transport);
                }
                query = selecteds;
            }

            //Prendere le auto rimanenti in base ai filtri impostati
            IList<Transport> fullCars = _TransportService.GetAllVehicles(true, includeAllAccessories, filterStockWithDealerPolicies, onlyMotorCycles);
            // This writes into the caller's filt, so filt must not be null and keeps the flag
            // after the call. Setting it to true also makes the GetDifferences check below
            // non-empty.
            filt.separatesTransportsFromVic = separatesTransportsFromVic;
            fullCars = filt.Filter(fullCars); //filtri di default

            //Cars filtered o specifiche
            if ((models != null && models.Count > 0) || (brands != null && brands.Count > 0) || (fuels != null && fuels.Count > 0) || TransportUtility.GetDifferences(filt, new TransportUtilityFilterDTO()).Count > 0)
            {
                // Wraps the list in a lazy sequence so the optional filters below can chain onto
                // it.
                IEnumerable<Transport> carsFiltereds = fullCars.Where(x => true);


                if (models != null && models.Count > 0)
                {
                    //Prendi le auto filtrate per i modelli
                    carsFiltereds = carsFiltereds.Where(w => models.Any(a => a.Item1?.ToLower() == w.Brand?.ToLower() && a.Item2?.ToLower() == w.Model?.ToLower()));
                }

                if (brands != null && brands.Count > 0)
                {
                    //Prendi le auto filtrate per i brand
                    carsFiltereds = carsFiltereds.Where(w => brands.Any(a => a?.ToLower() == w.Brand?.ToLower()));
                }

                if (fuels != null && fuels.Count > 0)
                {
                    //Prendi le auto filtrate per l'alimentazione
                    carsFiltereds = carsFiltereds.Where(w => fuels.Any(a => a?.ToLower() == w.Fuel?.ToLower()));
                }

                // Union keeps the uid-picked items first, then appends filtered items not already
                // present, using Transport's default equality.
                query = query.Union(carsFiltereds);
            }

            // Creating model object to return
            TransportStatsViewModel model = new TransportStatsViewModel();

            // Statistics
            if (models != null && models.Count > 0)
            {
                // Statistics are taken before the fallback and the member filters, so they
                // describe the query at this point. Without models the view model keeps its
                // default counts.
                model = TransportUtility.GetStatisticsOnTransportModel(query);
            }

            // Count() runs the whole lazy chain. The fallback replaces the result only when it is
            // empty and filt differs from the default.
            if (query.Count() == 0 && TransportUtility.GetDifferences(filt, new TransportUtilityFilterDTO()).Count > 0 && allStockIfZeroCount)
            {
                //Prendi tutto lo stock in base ai filtri
                query = fullCars;
            }

            //filter
            if (membersNotNullOrEmpty != null)
            {
                foreach (var member in membersNotNullOrEmpty)
                {
                    // Each expression must be a member access on a public Transport property, for
                    // example () => t.SalePrice. The property is resolved by name.
                    InfoMember infoMember = new InfoMember(member);

                    // infoMember is declared inside the loop body, so each deferred lambda keeps
                    // its own member rather than the last one.
                    query = query.Where(x => infoMember.GetFromT(x) != null);

                    // Check the type of property and determine a vald value
                    if (infoMember.TypeOfModel == typeof(string))
                    {
                        // Whitespace-only strings are dropped as well as empty ones.
                        query = query.Where(x => infoMember.GetFromT(x).ToString().Trim() != "");
                    }
                    else if(infoMember.TypeOfModel == typeof(long) || infoMember.TypeOfModel == typeof(int))
                    {
                        // For int and long, zero is treated as missing. Members of other types are
                        // checked only for null.
                        query = query.Where(x => Convert.ToInt64(infoMember.GetFromT(x)) != 0);
                    }
                    else if (infoMember.TypeOfModel == typeof(double) || infoMember.TypeOfModel == typeof(float))
                    {
                        query = query.Where(x => Convert.ToDouble(infoMember.GetFromT(x)) != 0);
                    }
                }
            }

            if(predicates != null)
            {
                foreach(var predicate in predicates)
                {
                    // Predicates run lazily, in list order, after the member filters.
                    query = query.Where(predicate);
                }
            }

            // The result stays deferred. Every enumeration re-runs the filters and reflection
            // calls, and a maxTransports of zero or less yields nothing.
            model.transports = query.Take(maxTransports);

            return model;
        }

        /// <summary>
        /// Get transport filtered
        /// </summary>
        /// <param name="uids">Uids</param>
        /// <param name="filt">Filtro</param>
        /// <param name="models">Modelli da includere</param>
        /// <param name="brands">Brand da includere</param>
        /// <param name="maxTransports">Mx trasporti presenti</param>
        /// <param name="includeAllAccessories">Includia tutti gli accessori</param>
        /// <param name="filterStockWithDealerPolicies">Usa la politica del dealer per i veicoli del concessionario</param>
        /// <param name="onlyMotorCycles">Restituisci solo Motocicli</param>
        /// <param name="separatesTransportsFromVic">separa i transporti dai vic reperiti con la lista degli uid</param>
        /// <param name="fuels">Alimentazione</param>
        /// <param name="allStockIfZeroCount">Se con i filtri impostati non mi restitutice alcun elemento ri recupero tutto</param>
        /// <param name="membersNotNullOrEmpty">Recupera trasporti esclusivamente con questi membri non nulli</param>
        /// <param name="uniqueFirst">Restituisce solo unoa per modello</param>
        /// <returns>Trasporti filtrati</returns>
        public static IEnumerable<Transport> SetFeatureTransportNoFill(ITransportService _TransportService, List<long> uids, TransportUtilityFilterDTO filt, List<Tuple<string, string>> models, List<string> brands, int maxTransports, bool includeAllAccessories = false, bool filterStockWithDealerPolicies = false, bool onlyMotorCycles = false, bool separatesTransportsFromVic = false, List<string> fuels = null, bool allStockIfZeroCount = false, List<Expression<Func<object>>> membersNotNullOrEmpty = null, List<Func<Transport, bool>> predicates = null, bool uniqueFirst = true)
        {
            return SetFeatureTransportAndTransportStatsViewModelNoFill(_TransportService, uids, filt, models, brands, maxTransports, includeAllAccessories, filterStockWithDealerPolicies, onlyMotorCycles, separatesTransportsFromVic, fuels, allStockIfZeroCount, membersNotNullOrEmpty, predicates, uniqueFirst).transports;
        }

        /// <summary>
        /// Get transport filtered and transport stats for models selected by user
        /// </summary>
        /// <param name="uids">Uids</param>
        /// <param name="filt">Filtro</param>
        /// <param name="models">Modelli da includere</param>
        /// <param name="brands">Brand da includere</param>
        /// <param name="maxTransports">Mx trasporti presenti</param>
        /// <param name="includeAllAccessories">Includia tutti gli accessori</param>
        /// <param name="filterStockWithDealerPolicies">Usa la politica del dealer per i veicoli del concessionario</param>
        /// <param name="onlyMotorCycles">Restituisci solo Motocicli</param>
        /// <param name="fuels">Alimentazione</param>
        /// <param name="allStockIfZeroCount">Se con i filtri impostati non mi restitutice alcun elemento ri recupero tutto</param>
        /// <param name="membersNotNullOrEmpty">Recupera trasporti esclusivamente con questi membri non nulli</param>
        /// <param name="uniqueFirst">Restituisce solo unoa per modello</param>
        /// <returns>Trasporti filtrati</returns>
        public static TransportStatsViewModel SetFeatureTransportAndTransportStatsViewModelNoFill(ITransportService _TransportService, List<long> uids, TransportUtilityFilterDTO filt, List<Tuple<string, string>> models, List<string> brands, int maxTransports, bool includeAllAccessories = false, bool filterStockWithDealerPolicies = false, bool onlyMotorCycles = false, bool separatesTransportsFromVic = false, List<string> fuels = null, bool allStockIfZeroCount = false, List<Expression<Func<object>>> membersNotNullOrEmpty = null, List<Func<Transport, bool>> predicates = null, bool uniqueFirst = true)
        {
            IEnumerable<Transport> query = new List<Transport>();

            //Cars Transport con Uids
            if (uids != null && uids.Count > 0)
            {
                // Unlike the method above, uid matches follow GetAllVehicles order, and a uid
                // listed twice still yields one item.
                query = query.Union(
                    _TransportService.GetAllVehicles(true, includeAllAccessories, filterStockWithDealerPolicies, onlyMotorCycles).Where(x => uids.Any(a => a == x.UID))
                );
            }

            //Prendere le auto rimanenti in base ai filtri impostati
            IList<Transport> fullCars = _TransportService.GetAllVehicles(true, includeAllAccessories, filterStockWithDealerPolicies, onlyMotorCycles);
            filt.separatesTransportsFromVic = separatesTransportsFromVic;
            fullCars = filt.Filter(fullCars); //filtri di default

            //Cars filtered o specifiche
            if ((models != null && models.Count > 0) || (brands != null && brands.Count > 0) || (fuels != null && fuels.Count > 0) || TransportUtility.GetDifferences(filt, new TransportUtilityFilterDTO()).Count > 0)
            {
                // Only models add cars in this variant. Brands and fuels only decide whether this
                // block is entered.
                if (models != null && models.Count > 0)
                {
                    IEnumerable<Transport> carsFiltereds = fullCars.Where(x => true);
                    //Prendi le auto filtrate per i modelli
                    carsFiltereds = carsFiltereds.Where(w => models.Any(a => a.Item1?.ToLower() == w.Brand?.ToLower() && a.Item2?.ToLower() == w.Model?.ToLower()));
                    query = query.Union(carsFiltereds);
                }
            }


            // Creating model object to return
            TransportStatsViewModel model = new TransportStatsViewModel();

            // Statistics
            if (models != null && models.Count > 0)
            {
                model = TransportUtility.GetStatisticsOnTransportModel(query);
            }

            if (query.Count() == 0 && TransportUtility.GetDifferences(filt, new TransportUtilityFilterDTO()).Count > 0 && allStockIfZeroCount)
            {
                //Prendi tutto lo stock in base ai filtri
                query = fullCars;
            }

            //filter
            if (membersNotNullOrEmpty != null)
            {
                foreach (var member in membersNotNullOrEmpty)
                {
                    InfoMember infoMember = new InfoMember(member);

                    query = query.Where(x => infoMember.GetFromT(x) != null);

                    // Check the type of property and determine a vald value
                    if (infoMember.TypeOfModel == typeof(string))
                    {
                        query = query.Where(x => infoMember.GetFromT(x).ToString().Trim() != "");
                    }
                    else if (infoMember.TypeOfModel == typeof(long) || infoMember.TypeOfModel == typeof(int))
                    {
                        query = query.Where(x => Convert.ToInt64(infoMember.GetFromT(x)) != 0);
                    }
                    else if (infoMember.TypeOfModel == typeof(double) || infoMember.TypeOfModel == typeof(float))
                    {
                        query = query.Where(x => Convert.ToDouble(infoMember.GetFromT(x)) != 0);
                    }
                }
            }

            if (predicates != null)
            {
                foreach (var predicate in predicates)
                {
                    query = query.Where(predicate);
                }
            }

            // Worked example: query [A1, A2, B1, B2], grouped by Version, with no uids, becomes
            // [A1, B1, A2, B2]. Uid matches go first, then the first item of each version, then
            // everything else.
            if (uniqueFirst)
            {
                var selectedUnique = new List<Transport>();

                if (uids != null && uids.Count > 0)
                {
                    selectedUnique.AddRange(query.Where(v => uids.Any(a => a == v.UID)));
                }
                
                // GroupBy is deferred and enumerated twice below, so the query is evaluated again
                // for each pass.
                var query_unique = query.GroupBy(v => v.Version);

                foreach(var g in query_unique)
                {
                    foreach(var v in g)
                    {
                        // A group adds nothing in this pass only when its first item is already
                        // chosen through a uid.
                        if (selectedUnique.Contains(v)) break;
                        selectedUnique.Add(v);
                        break;
                    }
                }

                foreach(var g in query_unique)
                {
                    foreach(var v in g)
                    {
                        // List.Contains makes this quadratic in the number of transports.
                        if (!selectedUnique.Contains(v))
                        {
                            selectedUnique.Add(v);
                        }
                    }
                }

                query = selectedUnique;
            }

            if (query.Count() > maxTransports)
            {
                model.transports = query.Take(maxTransports);
            }
            else
            {
                model.transports = query;
            }

            return model;
        }

        /// <summary>
        /// Ritorna i filtri DTO da passare al filtro
        /// </summary>
        /// <param name="newTransports">New Transports</param>
        /// <param name="usedTransports">Used Transports</param>
        /// <param name="km0">Km 0</param>
        /// <param name="soloInPromo">Solo In promo</param>
        /// <param name="isVic">Is a VCI</param>
        /// <param name="brand">Brand</param>
        /// <returns>DTO filter</returns>
        public static TransportUtilityFilterDTO GetFiltersDTO(bool newTransports = false, bool usedTransports = false, bool km0 = false, bool soloInPromo = false, bool isVic = false, string brand = null)
        {
            var filters = new TransportUtilityFilterDTO
            {
                newTransports = newTransports,
                usedTransports = usedTransports,
                km0 = km0,
                isVic = isVic
            };

            // default for filters
            if (!newTransports && !usedTransports && !km0)
            {
                filters.newTransports = true;
                filters.usedTransports = true;
                filters.km0 = true;
            }

            filters.soloInPromo = soloInPromo;

            // A blank brand leaves the property null, so it does not count in GetDifferences.
            if (!string.IsNullOrWhiteSpace(brand))
            {
                filters.brand = brand;
            }

            return filters;
        }

        /// <summary>
        /// Get model result by the transport
        /// </summary>
        /// <param name="Transports">Transport list</param>
        /// <returns>Statistics for transport</returns>
        public static TransportStatsViewModel GetStatisticsOnTransportModel(IEnumerable<Transport> Transports)
        {
            // A null input gives null, not an empty view model; callers that set transports on the
            // result need a non-null input.
            if (Transports == null)
            {
                return null;
            }
            // Each Count re-enumerates Transports, and a deferred query is evaluated again each
            // time.
            TransportStatsViewModel model = new TransportStatsViewModel
            {
                transports = Transports,
                CountNew = Transports.Count(v => v.MacroUsageCode == "nuova"),
                CountUsed = Transports.Count(v => v.MacroUsageCode == "usata"),
                CountKm0 = Transports.Count(v => v.MacroUsageCode == "km 0"),
                BestDiscountOnNew = Transports.Where(v => v.MacroUsageCode == "nuova" && v.RetailPrice > 0 && v.SalePrice != null).Select(v => Math.Ceiling(((v.SalePrice ?? 0) - (v.RetailPrice ?? 0)) / (v.RetailPrice ?? 0) * 100)).DefaultIfEmpty(0).Min(),
            };

            return model;
        }

        ///<summary> Get object properties difference </summary>
        ///<param name="test1">object 1</param>
        ///<param name="test2">object 2</param>
        ///<returns>P1:P2 List of all properties where the test1 object is different from the test2 object </returns>
        public static List<PropertyInfo> GetDifferences<T>(T test1, T test2)
        {
            var changes = new List<PropertyInfo>();
            // Properties come from test1's runtime type. Values are compared with Equals on the
            // boxed values, so two nulls are equal, and null versus any value is a difference.
            foreach (var pi in test1.GetType().GetProperties())
            {
                var v1 = pi.GetValue(test1, null);
                var v2 = pi.GetValue(test2, null);
                if ((v1 != null) || (v2 != null))
                {
                    if (v1 == null || !v1.Equals(v2))
                    {
                        changes.Add(pi);
                    }
                }
            }

            return changes;

        }

    }

    /// <summary>
    /// Wrapper to parse less memory and more quickly input strings
    /// in index member based on cars json low
    /// <=> SmileDealer.Utility.model.Transport  
    /// </summary>
    internal class InfoMember
    {
        /// <summary>
        /// Type and assembly names are stored instead of a Type, and TypeOfModel resolves them
        /// again on each read.
        /// </summary>
        public string _type { get; private set; }
        public string _assembly { get; private set; }
        public string MemberName { get; private set; }

        public Type TypeOfModel
        {
            get
            {
                // Scans the loaded assemblies on every access. First throws if the assembly
                // holding the type is not loaded.
                return AppDomain.CurrentDomain.GetAssemblies().First(assembly =>
                    {
                        return assembly.GetName().FullName == _assembly;
                    }
                ).GetType(_type);
            }
        }

        /// <summary>
        /// Crea un info member generic
        /// </summary>
        /// <param name="memberExpression">Expression because can has unary or not</param>
        public InfoMember(Expression<Func<object>> memberExpression)
        {
            // Boxing a value-type member to object wraps it in a Convert node. The operand must
            // then be a member access, or this throws.
            if (memberExpression.Body is UnaryExpression)
            {
                MemberName = ((memberExpression.Body as UnaryExpression).Operand as MemberExpression).Member.Name;
            }
            else
            {
                MemberName = ((MemberExpression)memberExpression.Body).Member.Name;
            }
            // The name is looked up on Transport only. A name that is not a public Transport
            // property leaves getType null, and the next line throws.
            var getType = typeof(Transport)?.GetProperty(MemberName)?.PropertyType;
            // Nullable types are stored as their underlying type, so int? reports int and passes
            // the zero check in the caller.
            getType = Nullable.GetUnderlyingType(getType) != null ? Nullable.GetUnderlyingType(getType) : getType;

            _type = getType.FullName;
            _assembly = getType.Assembly.FullName;
        }

        /// <summary>
        /// Wrapper to parse less memory and more quickly input strings
        /// in index member based on cars json low 
        /// <=> SmileDealer.Utility.model.Transport  
        /// </summary>
        /// <param name="name">member name</param>
        public InfoMember(string name)
        {
            MemberName = name;
            var getType = typeof(Transport)?.GetProperty(MemberName)?.PropertyType;
            getType = Nullable.GetUnderlyingType(getType) != null ? Nullable.GetUnderlyingType(getType) : getType;
            _type = getType.FullName;
            _assembly = getType.Assembly.FullName;
        }

        /// <summary>
        /// Crea un info member generic
        /// </summary>
        /// <param name="memberExpression">Expression because can has unary or not</param>
        public InfoMember ElementInit(Expression<Func<object>> memberExpression)
        {
            return new InfoMember(memberExpression);
        }

        /// <summary>
        /// Wrapper to parse less memory and more quickly input strings
        /// in index member based on cars json low 
        /// <=> SmileDealer.Utility.model.Transport  
        /// </summary>
        /// <param name="name">member name</param>
        public InfoMember ElementInit(string name)
        {
            return new InfoMember(name);
        }

        /// <summary>
        /// Determine if others InfoMember is equivalent to it
        /// </summary>
        /// <param name="compare"></param>
        /// <returns>it</returns>
        public bool Equals(InfoMember compare)
        {
            // This overload is not an override of object.Equals, so collections and Contains still
            // use reference equality for InfoMember.
            return TypeOfModel == compare.TypeOfModel && MemberName == compare.MemberName;
        }

        /// <summary>
        /// Try get value member from the list of Transport
        /// </summary>
        /// <param name="obj">transport to parse</param>
        /// <returns>Value</returns>
        public object GetFromT(Transport obj)
        {
            // Reflection lookup on each call. obj must not be null.
            return typeof(Transport).GetProperty(MemberName).GetValue(obj);
        }
    }
}
