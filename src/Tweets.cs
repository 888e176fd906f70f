/*
 * Loads tweet entries by ID and hands out numbered text tags for them without repeats until every
 * number has been used. Each Tweet keeps a shuffled array of the numbers 1 to m_Amount and a
 * cursor into it. When the cursor reaches the end, the array is reshuffled and the cursor reset.
 * GetRandomTweetIndex and GetRandomTextTag share that cursor and array, so calls to either advance
 * the same sequence.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tweet : CSVDataBase
{
	private int		m_Amount;
	private int		m_Index;
	private int[] 	m_RandomIndex;
	private string	m_TextTag = string.Empty;

	public Tweet()
	{
	}

	public int GetRandomTweetIndex()
	{
		if (m_Amount == 1)
		{
			return 1;
		}
		
		// Load sets the cursor to m_Amount, so the first call builds the array 1 to m_Amount and
		// shuffles it.
		if (m_Index == m_Amount)
		{
			if (m_RandomIndex == null || m_RandomIndex.Length == 0)
			{
				m_RandomIndex = new int[m_Amount];
				for (int i = 0; i < m_Amount; ++i)
				{
					m_RandomIndex [i] = (i + 1);
				}
			}
			
			int n = m_RandomIndex.Length;
			// Fisher–Yates shuffle: from the end, each slot n swaps with a random slot from 0 to
			// n, since Range's int upper bound is exclusive.
			while ( n > 1)
			{  
				n--;
				int k = Random.Range(0, n + 1);
				int temp = m_RandomIndex[k];
				m_RandomIndex[k] = m_RandomIndex[n];
				m_RandomIndex[n] = temp;
			}
			m_Index = 0;
		}
		
		int r = m_RandomIndex[m_Index];
		m_Index++;
		return r;
	}

	public string GetRandomTextTag()
	{
		if (m_TextTag != null)
		{
			if (m_Amount == 1)
			{
				return (m_TextTag + "1");
			}
			
			if (m_Index == m_Amount)
			{
				if (m_RandomIndex == null || m_RandomIndex.Length == 0)
				{
					m_RandomIndex = new int[m_Amount];
					for (int i = 0; i < m_Amount; ++i)
					{
						m_RandomIndex [i] = (i + 1);
					}
				}
			
				int n = m_RandomIndex.Length;
				while ( n > 1)
				{  
					n--;
					int k = Random.Range(0, n + 1);
					int temp = m_RandomIndex[k];
					m_RandomIndex[k] = m_RandomIndex[n];
					m_RandomIndex[n] = temp;
				}
				m_Index = 0;
			}
			
			string ret = m_TextTag + m_RandomIndex[m_Index];
			
			m_Index++;
			
			return ret;
		}
		
		return null;
	}
	
	public string GetTweetTextTagWithIndex(int index)
	{
		return (m_TextTag + index.ToString());
	}

	public void Load(ref System.IO.BinaryReader br)
	{
		m_TextTag 	= br.ReadString();
		m_Amount	= br.ReadInt32();
		m_Index		= m_Amount;
	}
}

public class Tweets
{
	Dictionary<int, Tweet>	m_Tweets = new Dictionary<int, Tweet>();
	
	public Tweets()
	{
	}
	
	public string GetRandomTextTagForTweet(int tweet)
	{
		if (m_Tweets.ContainsKey(tweet))
		{
			return m_Tweets[tweet].GetRandomTextTag();
		}
		return null;
	}
	
	public string GetTextTagForTweetWithIndex(int tweet, int index)
	{
		if (m_Tweets.ContainsKey(tweet))
		{
			return m_Tweets[tweet].GetTweetTextTagWithIndex(index);
		}
		return null;
	}
	
	public int GetRandomIndexForTweet(int tweet)
	{
		if (m_Tweets.ContainsKey(tweet))
		{
			return m_Tweets[tweet].GetRandomTweetIndex();
		}
		// -1 marks an unknown tweet ID, while known ones yield 1 to m_Amount.
		return -1;
	}
	
	public void Load(ref System.IO.BinaryReader br)
	{
		int	tweet_count = br.ReadInt32();
		
		for (int t = 0; t < tweet_count; t++)
		{
			int tweet_id = br.ReadInt32();
			
			Tweet	tweet = new Tweet ();
			tweet.Load (ref br);
			
			m_Tweets.Add (tweet_id, tweet);
		}
	}
}
