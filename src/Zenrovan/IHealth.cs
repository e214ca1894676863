/*
 * Health contract exposing an amount and a percent, settable change and depletion callbacks, and
 * an integer damage entry point.
 */
using System;
namespace Zenrovan
{
	/// <summary>
	/// IHealth
	/// </summary>
	public interface IHealth
	{
		int HealthAmount { get; }
		float HealthPercent { get; }
		Action OnHealthChanged { get; set; }
		Action OnHealthDepleted { get; set; }
        void Hurt(int damage);
	}
}
