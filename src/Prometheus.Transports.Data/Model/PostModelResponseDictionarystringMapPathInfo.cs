/*
 * Wraps the string-keyed MapPathInfo map that GetPathSegmentsMap returns in a PostModelResponse.
 */
using Philoctetes.Model;
using Smiledealer.Core.Services.Vehicles;
using System.Collections.Generic;

namespace Prometheus.Transports.Data.Model
{
	public class PostModelResponseDictionarystringMapPathInfo : PostModelResponse
	{
		public Dictionary<string, MapPathInfo> dict { get; set; }
	}
}
