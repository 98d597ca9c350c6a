/*
 * Holds one room's description read from a JSON object. SetData runs the base parse first, then
 * copies string, integer and boolean fields by key through the PR_Utility helpers, and finally
 * turns the environment_type text into an EnvironmentType value. toModelCellPlace copies the
 * display and cost fields into a new Model_Cell_Place.
 */
using Newtonsoft.Json.Linq;
using UnityEngine.UI.Extensions;

namespace AldaRex {
	public class PR_RoomInfo : PR_Resource {

		
		public int coins = 0;
		public int gems = 0;
		public int tickets = 0;
		public EnvironmentType environmentType;
		public bool is_vip_required;
		public bool published;

		public string name = string.Empty;
		public string image_url = string.Empty;
		public string environment_type = string.Empty;
		public string clanwar_id = string.Empty;
		public string tournament_id = string.Empty;
		public string secondary_type = string.Empty;
		
		public PR_RoomInfo () : base() {

		}

		/// <summary>
		/// Fills every field at construction by calling the overridable SetData, after the base
		/// parameterless constructor has run.
		/// </summary>
		public PR_RoomInfo (JObject data) {
			SetData(data);
		}

		override public void SetData(JObject data) {
			
			base.SetData(data);
			
			this.name = PR_Utility.ParseString(data, "name");
			this.image_url = PR_Utility.ParseString(data, "image_url");
			this.clanwar_id = PR_Utility.ParseString(data, "clanwar_id");
			this.tournament_id = PR_Utility.ParseString(data, "tournament_id");
			this.environment_type = PR_Utility.ParseString(data, "environment_type");
			this.secondary_type = PR_Utility.ParseString(data, "secondary_type");
			this.coins = PR_Utility.ParseInt(data, "coins");
			this.gems = PR_Utility.ParseInt(data, "gems");
			this.tickets = PR_Utility.ParseInt(data, "tickets");
			this.is_vip_required = PR_Utility.ParseBool(data, "is_vip_required");
			this.published = PR_Utility.ParseBool(data, "published");


			// Yangon is assigned first so that a failed Enum.Parse leaves it in place; Parse
			// throws for null, empty or unknown names, and this overload matches case-sensitively,
			// so "yangon" also falls back.
			environmentType = EnvironmentType.Yangon;
			try {
				environmentType = (EnvironmentType) System.Enum.Parse(typeof(EnvironmentType), environment_type);
			} catch( System.Exception ) {
			}
		}
		
		/// <summary>
		/// Only name, image, cost, VIP and published fields are carried over; environment, clanwar,
		/// tournament and secondary type stay on the room info.
		/// </summary>
		public Model_Cell_Place toModelCellPlace() {
			return new Model_Cell_Place {
				name = this.name,
				image_url = this.image_url,
				coins = this.coins,
				gems = this.gems,
				tickets = this.tickets,
				is_vip_required = this.is_vip_required,
				published = this.published
			};
		}


	}
	
}
