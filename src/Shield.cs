/*
 * Absorbs damage up to a maximum and regenerates after a period without hits, at a rate that grows
 * the longer the quiet lasts. Hit reports how much damage passes through. Update must be called
 * each frame with the frame time to drive recharge. Serialize and Deserialize write and read the
 * three settings as a single XML element.
 */
using System.Text;
using System.Xml;
using UnityEngine;

public class Shield
{
	/// <summary>
	/// Fraction of capacity left: 1 when full and 0 when broken.
	/// </summary>
	public float CurrentState { get { return currentDamageState / maxDamageObsorbation; } }
	
	public float RechargeTimeout { get; private set; }
	public float RechargeSpeed { get; private set; }
	public float HP { get { return maxDamageObsorbation; } }
	
	private float timeWithoutDamage;
	private float maxDamageObsorbation = 1.0f;
	private float currentDamageState = 1.0f;
	
	public Shield(float maxDamage, float rechargeTimeout, float rechargeSpeed)
	{
		maxDamageObsorbation = currentDamageState = maxDamage;
		RechargeTimeout = rechargeTimeout;
		RechargeSpeed = rechargeSpeed;
	}
	
	/// <summary>
	/// Returns 0 while the shield holds, and the whole damage once the shield is at or below zero,
	/// including the hit that breaks it. With 100 left, a 150 hit returns 150 and a 50 hit returns
	/// 0. A hit on a broken shield does not reset the recharge timer.
	/// </summary>
	public float Hit(float damage)
	{
		if (currentDamageState > 0.0f)
		{
			currentDamageState -= damage;
			timeWithoutDamage = 0.0f;
		}
		
		if (currentDamageState <= 0.0f)
		{
			currentDamageState = 0.0f; // shield destroyed
			return damage;
		}
		
		return 0.0f;
	}
	
	public void Recharge()
	{
		currentDamageState = maxDamageObsorbation;
	}
	
	public void Update(float deltaTime)
	{
		timeWithoutDamage += deltaTime;
		
		
		// The rate grows by 2 per second past the timeout. With speed 50 and timeout 10, at 12
		// seconds without damage it adds 54 per second.
		if (timeWithoutDamage > RechargeTimeout && currentDamageState < maxDamageObsorbation)
			currentDamageState += (RechargeSpeed + (timeWithoutDamage - RechargeTimeout) * 2) * deltaTime;
	}
	
	public static string TagProfileShield = "shield";
	public static string ShieldMaxHPatt = "smh";
	public static string ShieldRechSpeedAtt = "srs";
	public static string ShieldRechTimeotAtt = "srt";
	
	public string Serialize()
	{
		StringBuilder stringBuilder = new StringBuilder();
		
		stringBuilder.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\" {5}=\"{6}\" />", TagProfileShield, 
		                           ShieldMaxHPatt, maxDamageObsorbation,
		                           ShieldRechSpeedAtt, RechargeSpeed,
		                           ShieldRechTimeotAtt, RechargeTimeout);
		
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Reads the first child element with the shield tag. It logs and returns null when an
	/// attribute is missing or is not a float, and returns null without logging when the element is
	/// absent.
	/// </summary>
	public static Shield Deserialize(XmlElement boostsNode)
	{
		var el = (XmlElement)boostsNode.SelectSingleNode(string.Format("{0}", TagProfileShield));
		if (el != null)
		{
			float maxHp;
			if (!float.TryParse(el.GetAttribute(ShieldMaxHPatt), out maxHp))
			{
				Debug.LogError("Error: can't parse ShieldmaxHp att");
				return null;
			}
		
			float regSpeed;
			if (!float.TryParse(el.GetAttribute(ShieldRechSpeedAtt), out regSpeed))
			{
				Debug.LogError("Error: can't parse ShieldRechSpeedAtt att");
				return null;
			}
		
			float regTimout;
			if (!float.TryParse(el.GetAttribute(ShieldRechTimeotAtt), out regTimout))
			{
				Debug.LogError("Error: can't parse ShieldRechTimeotAtt att");
				return null;
			}
		
			return new Shield(maxHp, regTimout, regSpeed);
		}
		return null;
	}
	
	public static Shield CampaignShield()
	{
		return new Shield(500, 10, 100);
	}
}
