/*
 * Data record naming an ability, its source, an amount and a card, with a JsonFx name on each
 * field. The empty constructor lets JsonFx build the record when reading.
 */
namespace Soldedex.reactions{
    using Soldedex.utils.ids;
	using JsonFx.Json;

	public class OpponentReaction
    {
        [JsonName("ability")]
        public EntityID Ability;
        [JsonName("source")]
        public EntityID Source;
        [JsonName("amount")]
        public int Amount;
        [JsonName("Card")]
        public EntityID Card;

        public OpponentReaction(){

        }
        public OpponentReaction(EntityID ability, EntityID source, int amount, EntityID card){
            Ability = ability;
            Source = source;
            Amount = amount;
            Card = card;
        }

        /// <summary>
        /// Shows only the ability id.
        /// </summary>
        public override string ToString()
        {
            return "[OpponentReaction ability=" + this.Ability + "]";
        }
    }
}
