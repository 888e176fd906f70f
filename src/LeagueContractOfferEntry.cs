/*
 * Fills a contract offer card for a league: fight count, pay for each card position, an optional
 * new rank, league name and description, a travel cost range and a scaled league logo.
 * SetLeagueOffer needs both the offer and its inner offer data. The league details only appear
 * when the league id resolves in the database.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class LeagueContractOfferEntry : MonoBehaviour
{
	public TextMeshProUGUI m_NumFights = null;
	public TextMeshProUGUI m_MainEvent = null;
	public TextMeshProUGUI m_MainCard = null;
	public TextMeshProUGUI m_UnderCard = null;
	public TextMeshProUGUI m_LeagueName = null;
	public TextMeshProUGUI m_Description = null;
	public TextMeshProUGUI m_TravelCost = null;
	public TextMeshProUGUI m_RankText = null;
	public TextMeshProUGUI m_NewRank = null;

	public Image           m_LeagueLogo = null;
	public Vector2         m_LogoSize = new Vector2(200,200);

	public void SetLeagueOffer(ContractOffer offer, int new_rank )
	{
		if (offer != null && offer.m_Offer != null)
		{
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_NumFights, offer.m_Offer.NumFights.ToString());
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_MainEvent, I2.Loc.LocUtils.GetCostString(offer.m_Offer.MainEventPay));
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_MainCard, I2.Loc.LocUtils.GetCostString(offer.m_Offer.MainCardPay));
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_UnderCard, I2.Loc.LocUtils.GetCostString(offer.m_Offer.UnderCardPay));
			// -1 hides both rank widgets; any other value, e.g. 2, is shown through the rank
			// format with "2".
			if (new_rank == -1)
			{
				Utils.SetObjectActive(m_RankText.gameObject, false );
				Utils.SetObjectActive(m_NewRank.gameObject, false );
			}
			else
			{
				I2.Loc.LocUtils.SetTranslatedStringOnUI( m_NewRank , I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>{new_rank.ToString()} ));
				Utils.SetObjectActive(m_RankText.gameObject, true );
				Utils.SetObjectActive(m_NewRank.gameObject, true );
			}
			int leagueId = offer.m_LeagueID;
			FightLeague league = BalanceDatabase.FightLeagues.GetLeague(leagueId);
			if (league != null)
			{
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_LeagueName, league.Name);
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Description, league.Desc);

				ETravelDistance min, max;
				league.GetMinAndMaxRangesToPlayerLocation(out min, out max);
				// A real range uses the min-max term, while equal ends use the single term with
				// one symbol count.
				if (min != max)
				{
					List<Pair<string, string>> var_params = new List<Pair<string, string>>();

					//Travel costs are $, $$, $$$, so add 1 here to make it "clearer" to the user
					var_params.Add(new Pair<string, string>("min", I2.Loc.LocUtils.GetNCurrencySymbols((int)min+1)));
					var_params.Add(new Pair<string, string>("max", I2.Loc.LocUtils.GetNCurrencySymbols((int)max+1)));

					string travelCost = I2.Loc.LocUtils.GetTermTranslationWithParameters("LeagueContractOfferTravelCostMinMax", var_params);
					I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TravelCost, travelCost);
				}
				else
				{
					List<string> parameters = new List<string>();
					
					//Travel costs are $, $$, $$$, so add 1 here to make it "clearer" to the user
					parameters.Add(I2.Loc.LocUtils.GetNCurrencySymbols((int)min+1));

					string travelCost = I2.Loc.LocUtils.GetTermTranslationWithParameters("LeagueContractOfferTravelCostSingle", parameters);
					I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TravelCost, travelCost);
				}
				if (m_LeagueLogo != null )
				{
					// Logos are looked up by league name among the tweet window's media sprites; a
					// missing sprite leaves the image as it was.
					TweetWindow.MediaSprite mediaSprite = Singleton<TweetWindow>.Instance.GetMediaSprite(league.Name);
					if (mediaSprite != null)
					{	
						mediaSprite.ApplyTo( m_LeagueLogo , 1.0f);

						RectTransform rectTransform = m_LeagueLogo.GetComponent<RectTransform>();
						if (rectTransform != null )
						{
							// The scale keeps the sprite's aspect ratio at the configured width.
							// With a 200-wide logo size, a 400 by 100 sprite becomes 200 by 50.
							float scale = m_LogoSize.x / mediaSprite.m_Size.x;
							rectTransform.sizeDelta = scale*mediaSprite.m_Size;
						}
					}
				}
			}
		}
	}
}
