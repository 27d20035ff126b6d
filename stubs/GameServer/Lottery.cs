// Part of the game server stand-in: the equipment draws of cmd "equip". coinsLottery, coins10Lottery,
// cashLottery and cash10Lottery {star} pay the price in lottery_panel_config's row for the star and
// draw from the lottery_group_config groups that row names (a 10-draw takes its first pick from the
// special group, as the game's own LotteryUseCoins does); propsLottery {star} pays the row's lottery
// tickets (a prop) and spins the prize wheel of equips_prize_config (jump_group "1": 12 slots, each
// with one item per star in star_item). Every pick goes by the weights of its table. Reply body:
// index (the wheel slot the spin stops at), eq [{id, no, sl}] (new gear, into the bag), chip_grp
// [{id, amt, table: 0}] (weapon fragments and props, into props), eq_grp [{id, table: 1, amt}] (the
// gear, for the reward cards); consumlist [{id: "coins" | "cash" | ticket id, count: -price}].
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Lottery
    {
        static readonly Random Dice = new Random();

        /// <summary>The lottery_panel_config row of the star (prices, groups, tickets), or null.</summary>
        static JsonData PanelRow(Tables t, int star)
        {
            JsonData cfg = t.Raw("lottery_panel_config");
            if (cfg == null) return null;
            foreach (JsonData row in cfg["lotteryPanleJsonDataList"]) if (Json.Int(row, "equipStarts") == star) return row;
            return null;
        }

        /// <summary>The index of one of the rows, picked by their "weight"s; -1 when none has weight.</summary>
        static int Pick(List<JsonData> rows)
        {
            int total = 0;
            foreach (JsonData x in rows) total += Math.Max(0, Json.Int(x, "weight"));
            if (total <= 0) return -1;
            int roll = Dice.Next(total);
            for (int i = 0; i < rows.Count; i++)
            {
                roll -= Math.Max(0, Json.Int(rows[i], "weight"));
                if (roll < 0) return i;
            }
            return -1;
        }

        /// <summary>The wheel's 12 slots for the star: star_item[star - 1] of each item of jump_group "1".</summary>
        static List<JsonData> Wheel(Tables t, int star)
        {
            var slots = new List<JsonData>();
            JsonData cfg = t.Raw("equips_prize_config");
            if (cfg == null) return slots;
            foreach (JsonData item in cfg["jump_group"]["1"]["items"])
                if (star >= 1 && star <= item["star_item"].Count) slots.Add(item["star_item"][star - 1]);
            return slots;
        }

        sealed class Draw
        {
            public Account a;
            public JsonData equips;
            public JsonData eq = Json.Arr(), chips = Json.Arr(), gear = Json.Arr();

            /// <summary>
            /// Gives count of itemId: "equipN" is a piece of gear of star N (any of equips_config's),
            /// a gear id goes into the bag, any other id (weapon fragment, prop) into props.
            /// </summary>
            public void Grant(string itemId, int count)
            {
                int id;
                if (itemId.StartsWith("equip", StringComparison.Ordinal))
                {
                    int star = int.Parse(itemId.Substring(5));
                    var rows = new List<JsonData>();
                    foreach (JsonData e in equips["equip"]) if (Json.Int(e, "star") == star) rows.Add(e);
                    id = Json.Int(rows[Dice.Next(rows.Count)], "id");
                }
                else id = int.Parse(itemId);
                if (Equipment.Row(equips, id) == null)
                {
                    Equipment.AddProp(a, id, count);
                    chips.Add(Entry(id, count, 0));
                    return;
                }
                for (int i = 0; i < count; i++)
                {
                    EquipCell e = a.AddEquip(id);
                    JsonData o = Json.Obj();
                    o["id"] = e.id;
                    o["no"] = e.no;
                    o["sl"] = e.sl;
                    eq.Add(o);
                    gear.Add(Entry(id, 1, 1));
                }
            }

            static JsonData Entry(int id, int amt, int table)
            {
                JsonData o = Json.Obj();
                o["id"] = id;
                o["amt"] = amt;
                o["table"] = table;
                return o;
            }

            public Reply Answer(int index, string payId, int price)
            {
                JsonData body = Json.Obj();
                body["index"] = index;
                body["eq"] = eq;
                body["chip_grp"] = chips;
                body["eq_grp"] = gear;
                Reply reply = Reply.Ok(body);
                reply.Consumlist = Equipment.Consum(payId, -price);
                return reply;
            }
        }

        /// <summary>A draw for coins or cash (pay) of times picks from the groups of the star's row.</summary>
        static Reply GroupDraw(Request r, string pay, int times)
        {
            Account a = r.Account;
            Tables t = r.Server.Tables;
            int star = r.Int("star");
            JsonData row = PanelRow(t, star);
            JsonData groupTable = t.Raw("lottery_group_config");
            if (row == null || groupTable == null) return Reply.Error(ErrorCodes.Failed, "no lottery for star " + star);
            bool coins = pay == "coins";
            int price = Json.Int(row, coins ? (times == 1 ? "coinsNumber1Times" : "coinsNumber10Times") : (times == 1 ? "diamondNumber1Times" : "diamondNumber10Times"));
            if (coins && a.Coins < price) return Reply.Error(ErrorCodes.CoinsShort, "coins " + a.Coins + " < " + price);
            if (!coins && a.Cash < price) return Reply.Error(ErrorCodes.CashShort, "cash " + a.Cash + " < " + price);

            var groups = new List<int>();
            if (times == 1) groups.Add(Json.Int(row, coins ? "coinsGroup" : "diamondGroup"));
            else
            {
                groups.Add(Json.Int(row, coins ? "specialcoinsGroup" : "specialdiamondGroup"));
                for (int i = 1; i < times; i++) groups.Add(Json.Int(row, coins ? "coins10Group" : "diamond10Group"));
            }
            var picks = new List<JsonData>();
            foreach (int g in groups)
            {
                var rows = new List<JsonData>();
                foreach (JsonData x in groupTable["lotterItemList"]) if (Json.Int(x, "groupId") == g) rows.Add(x);
                int pick = Pick(rows);
                if (pick < 0) return Reply.Error(ErrorCodes.Failed, "empty lottery group " + g);
                picks.Add(rows[pick]);
            }

            if (coins) a.Coins -= price; else a.Cash -= price;
            var draw = new Draw { a = a, equips = Equipment.Config(t) };
            foreach (JsonData p in picks) draw.Grant(Json.Str(p, "itemId"), Json.Int(p, "number"));

            // The wheel stops at a slot holding the kind of the first prize (gear or that item).
            List<JsonData> wheel = Wheel(t, star);
            string first = Json.Str(picks[0], "itemId");
            bool firstIsGear = Equipment.Row(draw.equips, int.Parse(first)) != null;
            var alike = new List<int>();
            for (int i = 0; i < wheel.Count; i++)
            {
                string item = Json.Str(wheel[i], "itemId");
                if (firstIsGear ? item.StartsWith("equip", StringComparison.Ordinal) : item == first) alike.Add(i);
            }
            int slot = Pick(alike.Count > 0 ? alike.ConvertAll(i => wheel[i]) : wheel);
            return draw.Answer(slot < 0 ? 0 : alike.Count > 0 ? alike[slot] : slot, pay, price);
        }

        [Handler("equip", "coinsLottery")]
        static Reply CoinsLottery(Request r) { return GroupDraw(r, "coins", 1); }

        [Handler("equip", "coins10Lottery")]
        static Reply Coins10Lottery(Request r) { return GroupDraw(r, "coins", 10); }

        [Handler("equip", "cashLottery")]
        static Reply CashLottery(Request r) { return GroupDraw(r, "cash", 1); }

        [Handler("equip", "cash10Lottery")]
        static Reply Cash10Lottery(Request r) { return GroupDraw(r, "cash", 10); }

        /// <summary>propsLottery {star}: one spin of the wheel for ticket_num of the ticket prop.</summary>
        [Handler("equip", "propsLottery")]
        static Reply PropsLottery(Request r)
        {
            Account a = r.Account;
            int star = r.Int("star");
            JsonData row = PanelRow(r.Server.Tables, star);
            List<JsonData> wheel = Wheel(r.Server.Tables, star);
            if (row == null || wheel.Count == 0) return Reply.Error(ErrorCodes.Failed, "no wheel for star " + star);
            int ticket = Json.Int(row, "ticket_cost_goodsid"), count = Json.Int(row, "ticket_num");
            if (Equipment.PropCount(a, ticket) < count) return Reply.Error(ErrorCodes.TicketsShort, "tickets " + Equipment.PropCount(a, ticket) + " < " + count);
            int stop = Pick(wheel);
            if (stop < 0) return Reply.Error(ErrorCodes.Failed, "wheel without weights");
            Equipment.AddProp(a, ticket, -count);
            var draw = new Draw { a = a, equips = Equipment.Config(r.Server.Tables) };
            draw.Grant(Json.Str(wheel[stop], "itemId"), Json.Int(wheel[stop], "itemNum"));
            return draw.Answer(stop, ticket.ToString(), count);
        }
    }
}
