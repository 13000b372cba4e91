using System;
using System.Collections.Generic;
using System.Linq;
using soldedex.archetypes;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.reactions;
using Soldedex.stackmodifiers;
using Soldedex.utils.ids;
using Soldedex.utils.localization;
using Xunit;

namespace Soldedex.Tests {
    public class EntityTests {
        class Card : Archetype {
            public Card(int points) { Has(TCAttributes.Points, points); }
            public override Entity Build(Match m, PlayerEntity owner, Entity parent) => throw new NotSupportedException();
        }

        class Cards : Archetypes {
            public readonly Card Gold = new Card(5);
            public override IEnumerable<Archetype> AllArchetypes() => new[] { Gold };
            public override Entity CreateEntity(Archetype arch, Match m, PlayerEntity player, Entity parent) => CreateEntity(m, arch, parent, player);
            public override Entity CreateEntity(ArchetypeID archID, Match m, PlayerEntity player, Entity parent) => CreateEntity(m, archID, parent, player);
            public override Entity DeserializeEntity(ArchetypeID archID, SerializedEntity se, Match m, Entity parent) => throw new NotSupportedException();
            public override void CreateEntities(Archetype arch, Match m, PlayerEntity player, Entity parent, int num) => throw new NotSupportedException();
            public override void CreateEntities(ArchetypeID archID, Match m, PlayerEntity player, Entity parent, int num) => throw new NotSupportedException();
        }

        [Fact]
        public void CreateEntityBuildsFromTheArchetypeAndIntroducesItsTreeTopDown() {
            var h = new Harness();
            var cards = new Cards();
            cards.Configure();
            ArchetypesSingleton.setArchetypes(cards);
            Assert.Same(cards.Gold, cards.Get(cards.Gold.ArchetypeID));
            Assert.False(cards.HasKey(new ArchetypeID()));
            var hand = h.Hand(h.Human);
            Entity created = null, gem = null;
            h.Run(new CreateEntity(cards.Gold, hand, h.Match, e => { created = e; gem = new Entity(h.Match, "gem"); gem.MoveTo(e); }));
            Assert.Equal(5, created.GetAttributeValue(TCAttributes.Points, 0));
            Assert.Equal(new[] { created }, hand.Children);
            Assert.Equal(new[] { (created.EntityID, hand.EntityID), (gem.EntityID, created.EntityID) },
                h.Messages<EntityAdded>().Select(m => (m.EntityID, m.ParentEntityID)));
            Assert.Equal(new[] { "", "gem" }, h.Messages<EntityIntroduced>().Select(m => m.EntityName));
            Assert.Equal(5, h.Messages<EntityIntroduced>()[0].AttributeMap.GetAttribute(TCAttributes.Points.Key).Value);

            var first = cards.CreateEntity(h.Match, cards.Gold.ArchetypeID, hand, h.Human, 0);
            Assert.Equal(new[] { first, created }, hand.Children);
        }

        [Fact]
        public void MoveDrawShuffleAndDestroyChangeTheTreeAndTellThePlayers() {
            var h = new Harness(cards: 10);
            var deck = h.Deck(h.Human);
            var hand = h.Hand(h.Human);
            var cards = deck.Children.ToList();
            h.Run(new DrawCard(deck, hand, h.Match));
            h.Run(new Move(hand, h.Match, 0).Targeting(cards[9]));
            h.Run(new DrawCard(h.Hand(h.Bot), hand, h.Match));
            Assert.Equal(new[] { cards[9], cards[0] }, hand.Children);
            Assert.Equal(new[] { (cards[0].EntityID, 0), (cards[9].EntityID, 0) }, h.Messages<EntityMoved>().Select(m => (m.EntityID, m.PositionInParent)));

            List<string> Shuffled(Harness s) {
                s.Run(new Shuffle(s.Deck(s.Human), s.Match));
                Assert.Equal(s.Deck(s.Human).EntityID, s.Messages<Shuffled>().Single().EntityID);
                return s.Deck(s.Human).Children.Select(c => c.Name).ToList();
            }
            Assert.Equal(Shuffled(new Harness(7, cards: 10)), Shuffled(new Harness(7, cards: 10)));
            Assert.NotEqual(cards.Select(c => c.Name), Shuffled(new Harness(7, cards: 10)));

            h.Run(new DestroyEntity(h.Match).Targeting(cards[0]));
            Assert.Equal(new[] { cards[9] }, hand.Children);
            Assert.False(h.Match.Entities.ContainsKey(cards[0].EntityID));
            Assert.Equal(cards[0].EntityID, h.Messages<EntityDestroyed>().Single().EntityID);
        }

        [Fact]
        public void AttributeActionsChangeTheTargetAndSendAttributeModified() {
            var h = new Harness();
            var card = h.Deck(h.Human).Children[0];
            h.Run(new ChangeAttribute<int?>(TCAttributes.Level, 4, h.Match).Targeting(card));
            h.Run(new ModifyAttribute(TCAttributes.Points, 2, h.Match).Targeting(card));
            h.Run(new ModifyAttribute(TCAttributes.OnTurn, 2, h.Match).Targeting(card));
            Assert.Equal((4, 3, 2), (card.GetAttributeValue(TCAttributes.Level, 0), card.GetAttributeValue(TCAttributes.Points, 0), card.GetAttributeValue(TCAttributes.OnTurn, 0)));

            var first = new OpponentReaction();
            var reactions = new List<OpponentReaction> { first };
            h.Human.SetAttribute(TCAttributes.Reactions, reactions);
            var second = new OpponentReaction();
            h.Run(new AddReaction(h.Human, second, h.Match));
            Assert.Equal(new[] { first }, reactions);
            Assert.Equal(new[] { first, second }, h.Human.GetAttributeValue(TCAttributes.Reactions, null as List<OpponentReaction>));
            var modified = h.Messages<AttributeModified>();
            Assert.Equal(new object[] { 4, 3, 2 }, modified.Take(3).Select(m => m.Attribute.Value));
            Assert.Equal((h.Human.EntityID, TCAttributes.Reactions.Key), (modified[3].EntityID, modified[3].Attribute.Key));
        }

        [Fact]
        public void EntityTreeOperationsKeepParentsAndChildrenInStep() {
            var h = new Harness();
            var deck = h.Deck(h.Human);
            var hand = h.Hand(h.Human);
            var cards = deck.Children.ToList();
            cards[0].MoveTo(deck, 2);
            Assert.Equal(new[] { cards[1], cards[2], cards[0] }, deck.Children);
            cards[1].MoveTo(hand);
            Assert.Same(hand, cards[1].Parent);
            Assert.Equal(new[] { h.Human, deck, cards[2], cards[0], hand, cards[1] }, h.Human.Descendents);
            cards[1].MoveTo(null);
            Assert.Null(cards[1].Parent);
            Assert.Empty(hand.Children);
            Assert.Same(hand, h.Human.GetChild("hand"));
            Assert.Null(h.Human.GetChild("card-1"));

            deck.SetPlayer(h.Bot);
            Assert.All(deck.Descendents, e => Assert.Same(h.Bot, e.OwningPlayer));
            Assert.Same(h.Human, hand.OwningPlayer);

            Assert.Equal("card-3", cards[2].EntityName);
            cards[0].SetAttribute(CoreAttributes.Name, null);
            Assert.Equal("card-1", cards[0].EntityName);
            Assert.Equal("card-1", cards[0].GetAttribute(CoreAttributes.Name).Value.ID);
        }

        [Fact]
        public void StackModifiersAreFoundByAttributeAndEqualBySource() {
            var source = new EntityID();
            var modifier = new StackModifier { Source = source, Modifiers = new List<StackModifierItem> {
                new StackModifierItem { Attribute = TCAttributes.Level.Key, Amount = 1 }, new StackModifierItem { Attribute = TCAttributes.Points.Key, Amount = 2 } } };
            Assert.Equal(2, modifier.GetModifierForAttribute(TCAttributes.Points).Amount);
            Assert.Null(modifier.GetModifierForAttribute(TCAttributes.OnTurn));
            var sameSource = new StackModifier { Source = new EntityID(source.Value) };
            Assert.Equal(modifier, sameSource);
            Assert.NotEqual(modifier, new StackModifier { Source = new EntityID() });
            Assert.Single(new HashSet<StackModifier> { modifier, sameSource });
        }
    }
}
